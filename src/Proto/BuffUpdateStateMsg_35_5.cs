using System.IO;

namespace Proto
{
    /// <summary>
    /// A role's state flags changed (35.5): whose (type, PBuffType), the role's id and the flags.
    /// </summary>
    public class BuffUpdateStateMsg_35_5
    {
        public byte type;
        public ulong objectId;
        public uint state;

        public void read(MemoryStream msdata)
        {
            type = proto_util.readUByte(msdata);
            objectId = proto_util.readULong(msdata);
            state = proto_util.readUInt(msdata);
        }
    }
}
