using System.IO;

namespace Proto
{
    /// <summary>The player's VIP level and the VIP exp gathered toward the next one (32.1).</summary>
    public class VipInfoMsg_32_1
    {
        public byte vip;
        public uint exp;

        public void read(MemoryStream msdata)
        {
            vip = proto_util.readUByte(msdata);
            exp = proto_util.readUInt(msdata);
        }
    }
}
