using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A row of the world boss's damage ranking: the player, its VIP level and its damage.
    /// </summary>
    public class PDamageRankRole
    {
        public uint id;
        public string name;
        public byte vip;
        public uint totalDamage;

        public void read(MemoryStream msdata)
        {
            id = proto_util.readUInt(msdata);
            name = proto_util.readString(msdata);
            vip = proto_util.readUByte(msdata);
            totalDamage = proto_util.readUInt(msdata);
        }

        public static void readLoop(MemoryStream msdata, List<PDamageRankRole> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PDamageRankRole tmp = new PDamageRankRole();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }
    }
}
