using System.IO;

namespace Proto
{
    /// <summary>A level gift claimed (29.8): code 0 when done, then its place in the list from 1.</summary>
    public class GiftGetLevelGiftMsg_29_8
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
