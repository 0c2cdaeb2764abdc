using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// The player a ranking row is about, in the fields of a player summary (PRelationApply): id,
    /// name, job, level, sex, fight value and VIP level.
    /// </summary>
    public class PRankRole : PRelationApply
    {
        public static void readLoop(MemoryStream msdata, List<PRankRole> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PRankRole tmp = new PRankRole();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PRankRole> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
