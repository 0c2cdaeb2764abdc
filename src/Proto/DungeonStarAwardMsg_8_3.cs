using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to taking a star box: code 0 when taken, the stage group and the box's phase.
    /// </summary>
    public class DungeonStarAwardMsg_8_3
    {
        public byte code;
        public uint groupId;
        public byte phase;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            groupId = proto_util.readUInt(msdata);
            phase = proto_util.readUByte(msdata);
        }
    }
}
