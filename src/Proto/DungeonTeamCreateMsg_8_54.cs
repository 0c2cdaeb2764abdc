using System.IO;

namespace Proto
{
    /// <summary>
    /// Code 0: the team was made.
    /// </summary>
    public class DungeonTeamCreateMsg_8_54
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
