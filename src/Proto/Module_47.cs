/*
 * Writes the fields of summon boss requests into msdata through proto_util, each method appending
 * its arguments in parameter order; type picks the weapon (1) or costume (2) bosses, and seqId
 * names one summoned boss.
 */
using System.IO;

namespace Proto
{
    /// <summary>
    /// Summon boss requests; type is 1 for the weapon bosses, 2 for the costume bosses.
    /// </summary>
    public class Module_47
    {
        public static void write_47_1(MemoryStream msdata, byte type)
        {
            proto_util.writeUByte(msdata, type);
        }

        public static void write_47_2(MemoryStream msdata, uint seqId)
        {
            proto_util.writeUInt(msdata, seqId);
        }

        /// <summary>
        /// seqId is written before price, so swapping these two calls would change which value the
        /// server reads as the boss and which as the price.
        /// </summary>
        public static void write_47_3(MemoryStream msdata, uint seqId, uint price)
        {
            proto_util.writeUInt(msdata, seqId);
            proto_util.writeUInt(msdata, price);
        }

        public static void write_47_6(MemoryStream msdata, byte type)
        {
            proto_util.writeUByte(msdata, type);
        }

        public static void write_47_8(MemoryStream msdata, uint seqId)
        {
            proto_util.writeUInt(msdata, seqId);
        }
    }
}
