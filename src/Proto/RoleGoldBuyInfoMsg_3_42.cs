using System.IO;

namespace Proto
{
    /// <summary>
    /// Buying gold (3.42): the buys made today and those left, the diamonds one buy costs and the
    /// gold it gives, and the diamonds a batch of buys costs.
    /// </summary>
    public class RoleGoldBuyInfoMsg_3_42
    {
        public ushort times;
        public ushort remainTimes;
        public uint diam;
        public uint gold;
        public uint batchDiam;

        public void read(MemoryStream msdata)
        {
            times = proto_util.readUShort(msdata);
            remainTimes = proto_util.readUShort(msdata);
            diam = proto_util.readUInt(msdata);
            gold = proto_util.readUInt(msdata);
            batchDiam = proto_util.readUInt(msdata);
        }
    }
}
