using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The answer to raising a pet's quality (38.4): code 0 when done, then the pet after it.
    /// </summary>
    public class TrumpUpQualityMsg_38_4
    {
        public byte code;
        public PTrump trump = new PTrump();

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            trump.read(msdata);
        }
    }
}
