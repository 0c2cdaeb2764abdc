using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The reply to 3.2: the buffs on the player.
    /// </summary>
    public class RoleListMsg_3_2
    {
        public List<PBuff> list = new List<PBuff>();

        public void read(MemoryStream msdata)
        {
            PBuff.readLoop(msdata, list);
        }
    }
}
