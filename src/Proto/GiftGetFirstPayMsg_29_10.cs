using System.IO;

namespace Proto
{
    /// <summary>The first-purchase reward claimed (29.10): code 0 when done.</summary>
    public class GiftGetFirstPayMsg_29_10
    {
        public ushort code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUShort(msdata);
        }
    }
}
