using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// The duel lobby: the player's score and rank (0: not ranked), the ranking, and the player's duel line-up.
    /// </summary>
    public class PvpDuelPanelInfoMsg_36_1
    {
        public uint score;
        public ushort myRank;
        public List<PPvpDuelRank> list = new List<PPvpDuelRank>();
        public List<PActiveTrump> arrayList = new List<PActiveTrump>();

        public void read(MemoryStream msdata)
        {
            score = proto_util.readUInt(msdata);
            myRank = proto_util.readUShort(msdata);
            PPvpDuelRank.readLoop(msdata, list);
            PActiveTrump.readLoop(msdata, arrayList);
        }
    }
}
