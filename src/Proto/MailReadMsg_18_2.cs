using System.IO;

namespace Proto
{
    /// <summary>The answer to reading a mail (18.2): code 0 when done, and the mail's id.</summary>
    public class MailReadMsg_18_2
    {
        public byte code;
        public uint id;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            id = proto_util.readUInt(msdata);
        }
    }
}
