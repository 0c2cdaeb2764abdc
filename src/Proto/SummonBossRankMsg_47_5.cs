using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// The damage ranking of the summoned boss seqId.
    /// </summary>
    public class SummonBossRankMsg_47_5
    {
        public uint seqId;
        public List<PSummonBossRank> rankList = new List<PSummonBossRank>();

        public void read(MemoryStream msdata)
        {
            seqId = proto_util.readUInt(msdata);
            PSummonBossRank.readLoop(msdata, rankList);
        }
    }
}
