using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The answer to raising a pet's star (38.3): code 0 when done, then the pet after it.
    /// </summary>
    public class TrumpUpStarMsg_38_3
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
