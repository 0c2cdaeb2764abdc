using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A summon: the boss (seqId), who summoned it and when (hour:min), the reward they got and the
    /// first kill's reward (goods id, count; either list may be empty).
    /// </summary>
    public class PSummonLog
    {
        public uint seqId;
        public string name;
        public byte hour;
        public byte min;
        public List<PKeyValue> reward = new List<PKeyValue>();
        public List<PKeyValue> firstReward = new List<PKeyValue>();

        public void read(MemoryStream msdata)
        {
            seqId = proto_util.readUInt(msdata);
            name = proto_util.readString(msdata);
            hour = proto_util.readUByte(msdata);
            min = proto_util.readUByte(msdata);
            PKeyValue.readLoop(msdata, reward);
            PKeyValue.readLoop(msdata, firstReward);
        }

        public static void readLoop(MemoryStream msdata, List<PSummonLog> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PSummonLog tmp = new PSummonLog();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }
    }
}
