using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A player near the player (the recommend tab's list, or a search's find), in the fields of a player summary (PRelationApply): id, name, job, level, sex, fight value and VIP level.
    /// </summary>
    public class PRelationNear : PRelationApply
    {
        public static void readLoop(MemoryStream msdata, List<PRelationNear> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PRelationNear tmp = new PRelationNear();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PRelationNear> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
