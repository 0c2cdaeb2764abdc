using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>One slot of a point shop changed (16.3): the shop type and the slot.</summary>
    public class ExchangeUpdateMsg_16_3
    {
        public byte type;
        public PExchange info = new PExchange();

        public void read(MemoryStream msdata)
        {
            type = proto_util.readUByte(msdata);
            info.read(msdata);
        }
    }
}
