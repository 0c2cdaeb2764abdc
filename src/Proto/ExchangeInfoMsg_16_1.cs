using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>A point shop's goods (16.1): the shop type, its slots and when it is next refreshed.</summary>
    public class ExchangeInfoMsg_16_1
    {
        public byte type;
        public List<PExchange> list = new List<PExchange>();
        public uint timeStamp;

        public void read(MemoryStream msdata)
        {
            type = proto_util.readUByte(msdata);
            PExchange.readLoop(msdata, list);
            timeStamp = proto_util.readUInt(msdata);
        }
    }
}
