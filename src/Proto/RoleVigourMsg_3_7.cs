using System.IO;

namespace Proto
{
    /// <summary>The player's stamina (3.7): what he has, and the most he can hold.</summary>
    public class RoleVigourMsg_3_7
    {
        public uint vigour;
        public uint vigourFull;

        public void read(MemoryStream msdata)
        {
            vigour = proto_util.readUInt(msdata);
            vigourFull = proto_util.readUInt(msdata);
        }
    }
}
