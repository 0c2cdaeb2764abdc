using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to a combine: code 0 when it was made.
    /// </summary>
    public class GoodsCombineMsg_5_3
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
