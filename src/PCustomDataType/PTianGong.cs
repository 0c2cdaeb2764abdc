using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// One TianGong slot as the server sends it: its id (SysTianGongVo), level and exp, the unique
    /// id of the pet set in it (0 for none) and the fight value it gives.
    /// </summary>
    public class PTianGong
    {
        public byte id;
        public ushort lvl;
        public uint exp;
        public uint trumpId;
        public uint fightPoint;

        public void read(MemoryStream msdata)
        {
            id = proto_util.readUByte(msdata);
            lvl = proto_util.readUShort(msdata);
            exp = proto_util.readUInt(msdata);
            trumpId = proto_util.readUInt(msdata);
            fightPoint = proto_util.readUInt(msdata);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUByte(msdata, id);
            proto_util.writeUShort(msdata, lvl);
            proto_util.writeUInt(msdata, exp);
            proto_util.writeUInt(msdata, trumpId);
            proto_util.writeUInt(msdata, fightPoint);
        }

        public static void readLoop(MemoryStream msdata, List<PTianGong> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PTianGong tmp = new PTianGong();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PTianGong> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
