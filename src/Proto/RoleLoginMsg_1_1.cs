using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The login reply: code 0 for success, then the player's role: id, name, job, sex, level,
    /// the map and the position on it (hundredths of a unit), gold, diamonds, stats, when the
    /// role was made (Unix seconds) and the player's guild (0: none).
    /// </summary>
    public class RoleLoginMsg_1_1
    {
        public byte code;
        public uint id;
        public string name;
        public byte job;
        public byte sex;
        public ushort level;
        public uint mapId;
        public ushort x;
        public ushort y;
        public uint gold;
        public uint diamond;
        public PBaseAttr attr = new PBaseAttr();
        public int regTime;
        public uint guildId;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            if (code != 0)
            {
                return;
            }
            id = proto_util.readUInt(msdata);
            name = proto_util.readString(msdata);
            job = proto_util.readUByte(msdata);
            sex = proto_util.readUByte(msdata);
            level = proto_util.readUShort(msdata);
            mapId = proto_util.readUInt(msdata);
            x = proto_util.readUShort(msdata);
            y = proto_util.readUShort(msdata);
            gold = proto_util.readUInt(msdata);
            diamond = proto_util.readUInt(msdata);
            attr.read(msdata);
            regTime = proto_util.readInt(msdata);
            guildId = proto_util.readUInt(msdata);
        }
    }
}
