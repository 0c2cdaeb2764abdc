/*
 * One line-up entry, packed as u32 id, u8 pos, u8 self. A list of these is sent as a 16-bit count
 * followed by the entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// One pet of a line-up: its id, its 1-based place, and self = 1 for the player's own pet.
    /// </summary>
    public class PActiveTrump
    {
        public uint id;
        public byte pos;
        public byte self;

        /// <summary>
        /// Reads fields in the same order that write emits them.
        /// </summary>
        public void read(MemoryStream msdata)
        {
            id = proto_util.readUInt(msdata);
            pos = proto_util.readUByte(msdata);
            self = proto_util.readUByte(msdata);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUInt(msdata, id);
            proto_util.writeUByte(msdata, pos);
            proto_util.writeUByte(msdata, self);
        }

        public static void readLoop(MemoryStream msdata, List<PActiveTrump> p)
        {
            // The count is read as a signed short, and entries are appended to p without clearing
            // it first. A zero or negative count adds nothing.
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PActiveTrump tmp = new PActiveTrump();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        /// <summary>
        /// Writes the list's count before the entries, which is the layout readLoop expects.
        /// </summary>
        public static void writeLoop(MemoryStream msdata, List<PActiveTrump> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
