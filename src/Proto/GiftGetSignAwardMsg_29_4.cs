using System.IO;

namespace Proto
{
    /// <summary>Today's sign-in reward claimed (29.4): code 0 when done.</summary>
    public class GiftGetSignAwardMsg_29_4
    {
        public ushort code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUShort(msdata);
        }
    }
}
