using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A summon boss: its config id (SysSummonBossVo), its state (1 not summoned, 2 alive, 3 killed,
    /// 4 fled), the player's entries left and 1 when no one has killed it today.
    /// </summary>
    public class PSummonBoss
    {
        public uint seqId;
        public byte bossState;
        public byte restEnterTimes;
        public byte todayFirst;

        public void read(MemoryStream msdata)
        {
            seqId = proto_util.readUInt(msdata);
            bossState = proto_util.readUByte(msdata);
            restEnterTimes = proto_util.readUByte(msdata);
            todayFirst = proto_util.readUByte(msdata);
        }

        public static void readLoop(MemoryStream msdata, List<PSummonBoss> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PSummonBoss tmp = new PSummonBoss();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }
    }
}
