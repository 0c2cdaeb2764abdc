using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to an enhance (14.1) of the worn piece id: code 0 when it was done (the piece's new level comes in the equipment reply 3.3).
    /// </summary>
    public class EquipStrenMsg_14_1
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
