using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to taking a rune out of a worn piece (14.22): code 0 when it was done.
    /// </summary>
    public class EquipRuneRemoveMsg_14_22
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
