using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to an upgrade (14.2) of the worn piece id into its next piece: code 0 when it was done.
    /// </summary>
    public class EquipUpgradeMsg_14_2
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
