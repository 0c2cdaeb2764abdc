using System;
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// The state of one owned piece of equipment: its quality tier (color, 1 white .. 7 dark gold),
    /// its enhance level (stren) and the item ids of the runes set in it (gemList).
    /// </summary>
    public class PEquip
    {
        public byte color;
        public byte stren;
        public List<uint> gemList = new List<uint>();

        public void read(MemoryStream msdata)
        {
            color = proto_util.readUByte(msdata);
            stren = proto_util.readUByte(msdata);
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                gemList.Add(proto_util.readUInt(msdata));
            }
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUByte(msdata, color);
            proto_util.writeUByte(msdata, stren);
            proto_util.writeLoopUInt(msdata, gemList);
        }

        public static void readLoop(MemoryStream msdata, List<PEquip> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PEquip tmp = new PEquip();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PEquip> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
