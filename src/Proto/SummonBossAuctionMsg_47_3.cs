using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to a bid for a boss: code 0 when taken, the boss and the price bid.
    /// </summary>
    public class SummonBossAuctionMsg_47_3
    {
        public byte code;
        public uint seqId;
        public uint price;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            seqId = proto_util.readUInt(msdata);
            price = proto_util.readUInt(msdata);
        }
    }
}
