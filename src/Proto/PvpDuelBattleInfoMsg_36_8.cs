using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// The duel's opponent (the first role of the list).
    /// </summary>
    public class PvpDuelBattleInfoMsg_36_8
    {
        public List<PBattleRole> role = new List<PBattleRole>();

        public void read(MemoryStream msdata)
        {
            PBattleRole.readLoop(msdata, role);
        }
    }
}
