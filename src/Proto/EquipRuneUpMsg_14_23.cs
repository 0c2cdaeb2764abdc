using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to upgrading a rune in a worn piece (14.23): code 0 when it was done.
    /// </summary>
    public class EquipRuneUpMsg_14_23
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
