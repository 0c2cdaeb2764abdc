using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to leveling the wing on (51.4): code 0 when it was done (the new level comes in the wing info 51.2 first).
    /// </summary>
    public class WingUpMsg_51_4
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
