using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The answer to putting equipment on a pet (38.6): code 0 when done, the slot (1 to 5), then
    /// the pet after it.
    /// </summary>
    public class TrumpEmbedItemMsg_38_6
    {
        public byte code;
        public byte pos;
        public PTrump trump = new PTrump();

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            pos = proto_util.readUByte(msdata);
            trump.read(msdata);
        }
    }
}
