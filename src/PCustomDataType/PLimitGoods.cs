using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A limited offer: its id and place (order), name and description, the money it is paid in
    /// (StoreShopConst.MoneyType) with its price and the old price struck through (value, 0 for
    /// none), the VIP level it asks, its sale type, how many are left (count) of how many (sum), the
    /// effect on its icon (0 for none) and the goods it gives.
    /// </summary>
    public class PLimitGoods
    {
        public uint id;
        public uint order;
        public string name;
        public string describe;
        public byte moneyType;
        public uint price;
        public uint value;
        public byte vipLimit;
        public byte saleType;
        public uint count;
        public uint sum;
        public uint effect;
        public List<PKeyValue> items = new List<PKeyValue>();

        public void read(MemoryStream msdata)
        {
            id = proto_util.readUInt(msdata);
            order = proto_util.readUInt(msdata);
            name = proto_util.readString(msdata);
            describe = proto_util.readString(msdata);
            moneyType = proto_util.readUByte(msdata);
            price = proto_util.readUInt(msdata);
            value = proto_util.readUInt(msdata);
            vipLimit = proto_util.readUByte(msdata);
            saleType = proto_util.readUByte(msdata);
            count = proto_util.readUInt(msdata);
            sum = proto_util.readUInt(msdata);
            effect = proto_util.readUInt(msdata);
            PKeyValue.readLoop(msdata, items);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUInt(msdata, id);
            proto_util.writeUInt(msdata, order);
            proto_util.writeString(msdata, name);
            proto_util.writeString(msdata, describe);
            proto_util.writeUByte(msdata, moneyType);
            proto_util.writeUInt(msdata, price);
            proto_util.writeUInt(msdata, value);
            proto_util.writeUByte(msdata, vipLimit);
            proto_util.writeUByte(msdata, saleType);
            proto_util.writeUInt(msdata, count);
            proto_util.writeUInt(msdata, sum);
            proto_util.writeUInt(msdata, effect);
            PKeyValue.writeLoop(msdata, items);
        }

        public static void readLoop(MemoryStream msdata, List<PLimitGoods> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PLimitGoods tmp = new PLimitGoods();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PLimitGoods> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
