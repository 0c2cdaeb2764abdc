using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The answer to feeding exp items to a pet (38.11): code 0 when done, then the pet after it.
    /// </summary>
    public class TrumpUseExpItemMsg_38_11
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
