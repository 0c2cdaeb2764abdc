/*
 * Each fixed-width reader funnels through read, which joins len bytes, most significant first,
 * into a ulong that the caller narrows to its type. Each writer funnels through write, which sends
 * the low len bytes of a ulong in the same order, so a value read back at the width it was written
 * with comes out unchanged. The message classes call these readers in their packet's field order
 * on one shared stream, and each call moves the stream position on, so a reader called out of
 * order shifts every later field.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Proto
{
    /// <summary>
    /// Reads and writes protocol fields, big-endian. A string is its u16 byte length followed by
    /// its UTF-8 bytes; a list is its i16 count followed by its items. Reading past the end of the
    /// body throws EndOfStreamException.
    /// </summary>
    public class proto_util
    {
        /// <summary>
        /// Example: bytes 0x01 0x02 with len 2 give (0x01 &lt;&lt; 8) | 0x02 = 258.
        /// </summary>
        private static ulong read(MemoryStream msdata, int len)
        {
            ulong value = 0;
            for (int i = 0; i < len; i++)
            {
                int b = msdata.ReadByte();
                // ReadByte returns -1 at the end of the stream, so a short packet throws here
                // rather than yielding a value padded with zeros.
                if (b < 0)
                {
                    throw new EndOfStreamException("packet ends inside a " + len + "-byte field");
                }
                value = (value << 8) | (byte)b;
            }
            return value;
        }

        private static void write(MemoryStream msdata, ulong value, int len)
        {
            for (int i = len - 1; i >= 0; i--)
            {
                // The byte cast keeps only the low 8 bits of each shift, so bits above len bytes
                // are dropped: 258 written with len 1 gives 0x02.
                msdata.WriteByte((byte)(value >> (8 * i)));
            }
        }

        public static byte readUByte(MemoryStream msdata)
        {
            return (byte)read(msdata, 1);
        }

        public static short readShort(MemoryStream msdata)
        {
            // The narrowing cast keeps the two's-complement pattern, so bytes 0xFF 0xFF read as
            // -1.
            return (short)read(msdata, 2);
        }

        public static ushort readUShort(MemoryStream msdata)
        {
            return (ushort)read(msdata, 2);
        }

        public static uint readUInt(MemoryStream msdata)
        {
            return (uint)read(msdata, 4);
        }

        public static ulong readULong(MemoryStream msdata)
        {
            return read(msdata, 8);
        }

        public static bool readBool(MemoryStream msdata)
        {
            return read(msdata, 1) != 0;
        }

        public static int readInt(MemoryStream msdata)
        {
            return (int)read(msdata, 4);
        }

        public static string readString(MemoryStream msdata)
        {
            int len = (int)read(msdata, 2);
            byte[] bytes = new byte[len];
            // A MemoryStream returns fewer bytes than asked only when it runs out, so a short
            // count means the string was cut off; a length of 0 gives an empty string.
            if (msdata.Read(bytes, 0, len) < len)
            {
                throw new EndOfStreamException("packet ends inside a string");
            }
            return Encoding.UTF8.GetString(bytes);
        }

        public static void writeUByte(MemoryStream msdata, byte value)
        {
            write(msdata, value, 1);
        }

        public static void writeBool(MemoryStream msdata, bool value)
        {
            write(msdata, value ? 1UL : 0UL, 1);
        }

        public static void writeShort(MemoryStream msdata, short value)
        {
            // The ushort cast keeps the bit pattern, so -1 goes out as 0xFF 0xFF and readShort
            // restores it.
            write(msdata, (ushort)value, 2);
        }

        public static void writeUShort(MemoryStream msdata, ushort value)
        {
            write(msdata, value, 2);
        }

        public static void writeUInt(MemoryStream msdata, uint value)
        {
            write(msdata, value, 4);
        }

        public static void writeULong(MemoryStream msdata, ulong value)
        {
            write(msdata, value, 8);
        }

        public static void writeString(MemoryStream msdata, string value)
        {
            // A null string is sent as length 0 with no bytes, the same as an empty one.
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            write(msdata, (ulong)bytes.Length, 2);
            msdata.Write(bytes, 0, bytes.Length);
        }

        public static void writeLoopUInt(MemoryStream msdata, List<uint> list)
        {
            writeShort(msdata, (short)list.Count);
            foreach (uint value in list)
            {
                writeUInt(msdata, value);
            }
        }

        public static void readLoopUInt(MemoryStream msdata, List<uint> list)
        {
            // Items are appended, so a list passed in keeps its old items; a count that reads as
            // negative runs the loop zero times.
            int cnt = readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                list.Add(readUInt(msdata));
            }
        }

        public static void readLoopUByte(MemoryStream msdata, List<byte> list)
        {
            int cnt = readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                list.Add(readUByte(msdata));
            }
        }
    }
}
