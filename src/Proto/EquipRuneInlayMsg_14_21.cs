using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to setting a rune of the bag into a worn piece (14.21): code 0 when it was done.
    /// </summary>
    public class EquipRuneInlayMsg_14_21
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
