using System.IO;

namespace Proto
{
    /// <summary>The first-purchase reward's state (29.9): 1 not bought yet, 2 to claim, 3 claimed.</summary>
    public class GiftFirstPayInfoMsg_29_9
    {
        public byte type;

        public void read(MemoryStream msdata)
        {
            type = proto_util.readUByte(msdata);
        }
    }
}
