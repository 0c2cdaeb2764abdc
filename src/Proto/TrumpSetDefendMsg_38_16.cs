using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to saving the defence line-up (38.16): code 0 when saved.
    /// </summary>
    public class TrumpSetDefendMsg_38_16
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
