using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to summoning a boss: code 0 when summoned, and the boss.
    /// </summary>
    public class SummonBossSummonMsg_47_2
    {
        public byte code;
        public uint seqId;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            seqId = proto_util.readUInt(msdata);
        }
    }
}
