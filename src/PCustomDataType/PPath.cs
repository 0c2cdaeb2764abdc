/*
 * Reads and writes one path point as two ushort values, x then y, and lists of points behind a
 * short count.
 */
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A point of a walk path, in hundredths of a world unit (x, and y for the map's z).
    /// </summary>
    public class PPath
    {
        /// <summary>
        /// At hundredths, a ushort covers 0 to 655.35 units; for example 1234 stands for 12.34.
        /// </summary>
        public ushort x;
        public ushort y;

        public void read(MemoryStream msdata)
        {
            x = proto_util.readUShort(msdata);
            y = proto_util.readUShort(msdata);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUShort(msdata, x);
            proto_util.writeUShort(msdata, y);
        }

        public static void readLoop(MemoryStream msdata, List<PPath> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PPath tmp = new PPath();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        /// <summary>
        /// Takes IList rather than List, so an array of points can be written as well; its Count
        /// becomes the short count readLoop reads back.
        /// </summary>
        public static void writeLoop(MemoryStream msdata, IList<PPath> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
