using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// The WeChat gift: its tab's title, the line over it (top), when it runs, its rule, how to get
    /// it (way) and the goods it gives.
    /// </summary>
    public class PWeixinGift
    {
        public string title;
        public string top;
        public uint startTime;
        public uint endTime;
        public string rule;
        public string way;
        public List<PKeyValue> goods = new List<PKeyValue>();

        public void read(MemoryStream msdata)
        {
            title = proto_util.readString(msdata);
            top = proto_util.readString(msdata);
            startTime = proto_util.readUInt(msdata);
            endTime = proto_util.readUInt(msdata);
            rule = proto_util.readString(msdata);
            way = proto_util.readString(msdata);
            PKeyValue.readLoop(msdata, goods);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeString(msdata, title);
            proto_util.writeString(msdata, top);
            proto_util.writeUInt(msdata, startTime);
            proto_util.writeUInt(msdata, endTime);
            proto_util.writeString(msdata, rule);
            proto_util.writeString(msdata, way);
            PKeyValue.writeLoop(msdata, goods);
        }
    }
}
