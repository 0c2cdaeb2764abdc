using System;
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// One owned stack of goods or piece of equipment: its instance id, its table id (goodsId), the
    /// count, the expiry time (0 = never) and, for equipment, one PEquip with its state.
    /// </summary>
    public class PGoods
    {
        public uint id;
        public uint goodsId;
        public ushort count;
        public uint expire;
        public List<PEquip> equip = new List<PEquip>();

        public void read(MemoryStream msdata)
        {
            id = proto_util.readUInt(msdata);
            goodsId = proto_util.readUInt(msdata);
            count = proto_util.readUShort(msdata);
            expire = proto_util.readUInt(msdata);
            PEquip.readLoop(msdata, equip);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUInt(msdata, id);
            proto_util.writeUInt(msdata, goodsId);
            proto_util.writeUShort(msdata, count);
            proto_util.writeUInt(msdata, expire);
            PEquip.writeLoop(msdata, equip);
        }

        public static void readLoop(MemoryStream msdata, List<PGoods> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PGoods tmp = new PGoods();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PGoods> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
