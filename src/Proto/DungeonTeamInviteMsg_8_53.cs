using System.IO;

namespace Proto
{
    /// <summary>
    /// Code 0: the player may invite guild members.
    /// </summary>
    public class DungeonTeamInviteMsg_8_53
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
