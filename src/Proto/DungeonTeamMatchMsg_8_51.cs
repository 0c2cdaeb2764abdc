using System.IO;

namespace Proto
{
    /// <summary>
    /// Code 0: the search for a team began.
    /// </summary>
    public class DungeonTeamMatchMsg_8_51
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
