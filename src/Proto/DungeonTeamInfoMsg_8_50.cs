using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The team dungeons: the tries left and allowed today, whether teams can be looked for now,
    /// and the dungeons.
    /// </summary>
    public class DungeonTeamInfoMsg_8_50
    {
        public byte remainTime;
        public byte maxTime;
        public bool open;
        public List<PTeamDungeon> dungeonList = new List<PTeamDungeon>();

        public void read(MemoryStream msdata)
        {
            remainTime = proto_util.readUByte(msdata);
            maxTime = proto_util.readUByte(msdata);
            open = proto_util.readBool(msdata);
            PTeamDungeon.readLoop(msdata, dungeonList);
        }
    }
}
