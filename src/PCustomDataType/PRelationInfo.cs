using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A friend of the player, in the fields of a player summary (PRelationApply): id, name, job, level, sex, fight value and VIP level.
    /// </summary>
    public class PRelationInfo : PRelationApply
    {
        public static void readLoop(MemoryStream msdata, List<PRelationInfo> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PRelationInfo tmp = new PRelationInfo();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PRelationInfo> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
