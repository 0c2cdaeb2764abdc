/*
 * Encodes and decodes one point-shop slot as u8 pos, u32 goodsId, u32 num, u32 point, u8 status. A
 * list of these is a 16-bit count followed by the slots.
 */
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A slot of a point shop: its place (pos, 1 to 6), the goods and how many, the points it costs
    /// and its status (2 sold).
    /// </summary>
    public class PExchange
    {
        public byte pos;
        public uint goodsId;
        public uint num;
        public uint point;
        public byte status;

        /// <summary>
        /// This order is the wire layout. write uses the same order, so a slot written and read
        /// back matches field for field.
        /// </summary>
        public void read(MemoryStream msdata)
        {
            pos = proto_util.readUByte(msdata);
            goodsId = proto_util.readUInt(msdata);
            num = proto_util.readUInt(msdata);
            point = proto_util.readUInt(msdata);
            status = proto_util.readUByte(msdata);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUByte(msdata, pos);
            proto_util.writeUInt(msdata, goodsId);
            proto_util.writeUInt(msdata, num);
            proto_util.writeUInt(msdata, point);
            proto_util.writeUByte(msdata, status);
        }

        /// <summary>
        /// Appends to p without clearing it first. A count of zero or less adds nothing.
        /// </summary>
        public static void readLoop(MemoryStream msdata, List<PExchange> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PExchange tmp = new PExchange();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        /// <summary>
        /// The count is written as a short before the slots, matching the readShort in readLoop.
        /// </summary>
        public static void writeLoop(MemoryStream msdata, List<PExchange> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
