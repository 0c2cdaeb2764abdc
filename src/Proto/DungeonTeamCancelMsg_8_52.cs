using System.IO;

namespace Proto
{
    /// <summary>
    /// Code 0: the search was stopped.
    /// </summary>
    public class DungeonTeamCancelMsg_8_52
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
