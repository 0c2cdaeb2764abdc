using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A team dungeon of today (SysTeamCopyVo id), open 1 when it can be played now.
    /// </summary>
    public class PTeamDungeon
    {
        public uint id;
        public byte open;

        public void read(MemoryStream msdata)
        {
            id = proto_util.readUInt(msdata);
            open = proto_util.readUByte(msdata);
        }

        public static void readLoop(MemoryStream msdata, List<PTeamDungeon> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PTeamDungeon tmp = new PTeamDungeon();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }
    }
}
