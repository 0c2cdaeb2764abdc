using System.IO;

namespace Proto
{
    /// <summary>
    /// Gift requests: first purchase, daily, online and level gifts, sign-in and the lucky roulette.
    /// </summary>
    public class Module_29
    {
        /// <summary>The daily login gifts.</summary>
        public static void write_29_0(MemoryStream msdata)
        {
        }

        /// <summary>Claim the daily login gift of a day.</summary>
        public static void write_29_1(MemoryStream msdata, byte day)
        {
            proto_util.writeUByte(msdata, day);
        }

        /// <summary>The month's sign-in.</summary>
        public static void write_29_3(MemoryStream msdata)
        {
        }

        /// <summary>Sign in today, claiming its reward.</summary>
        public static void write_29_4(MemoryStream msdata)
        {
        }

        /// <summary>The online gift's countdown.</summary>
        public static void write_29_5(MemoryStream msdata)
        {
        }

        /// <summary>Claim the online gift that is due.</summary>
        public static void write_29_6(MemoryStream msdata)
        {
        }

        /// <summary>The level gifts claimed.</summary>
        public static void write_29_7(MemoryStream msdata)
        {
        }

        /// <summary>Claim a level gift, by its place in the list from 1.</summary>
        public static void write_29_8(MemoryStream msdata, byte type)
        {
            proto_util.writeUByte(msdata, type);
        }

        /// <summary>The first-purchase reward's state.</summary>
        public static void write_29_9(MemoryStream msdata)
        {
        }

        /// <summary>Claim the first-purchase reward.</summary>
        public static void write_29_10(MemoryStream msdata)
        {
        }

        /// <summary>Whether the server runs its test.</summary>
        public static void write_29_20(MemoryStream msdata)
        {
        }

        /// <summary>Spin a roulette.</summary>
        public static void write_29_36(MemoryStream msdata, uint id)
        {
            proto_util.writeUInt(msdata, id);
        }

        /// <summary>The latest wins on a roulette.</summary>
        public static void write_29_37(MemoryStream msdata, uint id)
        {
            proto_util.writeUInt(msdata, id);
        }
    }
}
