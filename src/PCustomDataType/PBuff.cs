using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A buff on a role: its id and level, how it runs out (type, a BuffRemoveType) and what is
    /// left of it (val), and isDebuff 1 for a harmful one. lastEffectTime counts the milliseconds
    /// since its last tick; it is the client's own and is not sent.
    /// </summary>
    public class PBuff
    {
        public uint id;
        public byte lvl;
        public byte type;
        public uint val;
        public byte isDebuff;
        public uint lastEffectTime;

        public void read(MemoryStream msdata)
        {
            id = proto_util.readUInt(msdata);
            lvl = proto_util.readUByte(msdata);
            type = proto_util.readUByte(msdata);
            val = proto_util.readUInt(msdata);
            isDebuff = proto_util.readUByte(msdata);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUInt(msdata, id);
            proto_util.writeUByte(msdata, lvl);
            proto_util.writeUByte(msdata, type);
            proto_util.writeUInt(msdata, val);
            proto_util.writeUByte(msdata, isDebuff);
        }

        public static void readLoop(MemoryStream msdata, List<PBuff> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PBuff tmp = new PBuff();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PBuff> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
