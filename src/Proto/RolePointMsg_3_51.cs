using System.IO;

namespace Proto
{
    /// <summary>A point balance (3.51): the shop type (1 PvP, 2 tower) and its points.</summary>
    public class RolePointMsg_3_51
    {
        public byte type;
        public uint point;

        public void read(MemoryStream msdata)
        {
            type = proto_util.readUByte(msdata);
            point = proto_util.readUInt(msdata);
        }
    }
}
