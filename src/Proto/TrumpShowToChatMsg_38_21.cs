using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to showing a pet in chat (38.21): code 0 when shown.
    /// </summary>
    public class TrumpShowToChatMsg_38_21
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
