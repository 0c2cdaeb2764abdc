using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to a raise of the quality tier (14.6) of the worn piece id: code 0 when it was done.
    /// </summary>
    public class EquipColorMsg_14_6
    {
        public byte code;
        public uint id;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            id = proto_util.readUInt(msdata);
        }
    }
}
