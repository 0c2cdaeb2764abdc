using System.IO;

namespace Proto
{
    /// <summary>A daily login gift claimed (29.1): code 0 when done, then the login day.</summary>
    public class GiftGetLoginGiftMsg_29_1
    {
        public ushort code;
        public byte day;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUShort(msdata);
            if (code != 0)
            {
                return;
            }
            day = proto_util.readUByte(msdata);
        }
    }
}
