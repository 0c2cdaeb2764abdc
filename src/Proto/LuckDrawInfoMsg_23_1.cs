using System.IO;

namespace Proto
{
    /// <summary>The treasure house's draws (23.1): the free draws left today.</summary>
    public class LuckDrawInfoMsg_23_1
    {
        public byte freeTimes;

        public void read(MemoryStream msdata)
        {
            freeTimes = proto_util.readUByte(msdata);
        }
    }
}
