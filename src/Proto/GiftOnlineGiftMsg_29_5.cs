using System.IO;

namespace Proto
{
    /// <summary>The online gift (29.5): the seconds until the next one and the number claimed.</summary>
    public class GiftOnlineGiftMsg_29_5
    {
        public uint remainTime;
        public byte type;

        public void read(MemoryStream msdata)
        {
            remainTime = proto_util.readUInt(msdata);
            type = proto_util.readUByte(msdata);
        }
    }
}
