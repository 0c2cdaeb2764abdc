using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The player's worn equipment that is new or changed, each piece whole (its tier, enhance
    /// level and runes); a count of 0 means the piece was taken off.
    /// </summary>
    public class RoleEquipMsg_3_3
    {
        public List<PGoods> equipList = new List<PGoods>();

        public void read(MemoryStream msdata)
        {
            PGoods.readLoop(msdata, equipList);
        }
    }
}
