using System.IO;

namespace Proto
{
    /// <summary>An online gift claimed (29.6): code 0 when done, then the number claimed.</summary>
    public class GiftGetOnlineGiftMsg_29_6
    {
        public ushort code;
        public byte type;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUShort(msdata);
            if (code != 0)
            {
                return;
            }
            type = proto_util.readUByte(msdata);
        }
    }
}
