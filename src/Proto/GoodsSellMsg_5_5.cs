using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to a sale (5.5): code 0 when it was sold (the bag and the gold come in their own
    /// replies first).
    /// </summary>
    public class GoodsSellMsg_5_5
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
