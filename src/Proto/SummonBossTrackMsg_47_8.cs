using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// When the boss seqId came and went today.
    /// </summary>
    public class SummonBossTrackMsg_47_8
    {
        public uint seqId;
        public List<PSummonBossTrack> trackList = new List<PSummonBossTrack>();

        public void read(MemoryStream msdata)
        {
            seqId = proto_util.readUInt(msdata);
            PSummonBossTrack.readLoop(msdata, trackList);
        }
    }
}
