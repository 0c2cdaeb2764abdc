using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// The world boss's damage ranking: the player's rank (0: not ranked) and damage, then the rows
    /// from the first place down.
    /// </summary>
    public class WorldBossTopRankMsg_22_3
    {
        public ushort myRank;
        public uint myTotalDamge;
        public List<PDamageRankRole> rankList = new List<PDamageRankRole>();

        public void read(MemoryStream msdata)
        {
            myRank = proto_util.readUShort(msdata);
            myTotalDamge = proto_util.readUInt(msdata);
            PDamageRankRole.readLoop(msdata, rankList);
        }
    }
}
