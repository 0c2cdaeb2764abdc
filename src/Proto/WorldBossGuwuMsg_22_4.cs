using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to a morale boost: code 0 when bought, and the boosts bought now.
    /// </summary>
    public class WorldBossGuwuMsg_22_4
    {
        public byte code;
        public byte guwuCount;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            guwuCount = proto_util.readUByte(msdata);
        }
    }
}
