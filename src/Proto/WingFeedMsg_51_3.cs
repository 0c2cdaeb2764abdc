using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to feeding the wing's growth (51.3): code 0 when it was fed (the new growth comes in the wing info 51.2).
    /// </summary>
    public class WingFeedMsg_51_3
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
