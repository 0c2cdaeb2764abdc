using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to wearing a wing (51.5): code 0 when it is worn.
    /// </summary>
    public class WingOnMsg_51_5
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
