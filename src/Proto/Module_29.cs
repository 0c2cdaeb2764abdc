using System.IO;

namespace Proto
{
    /// <summary>
    /// Gift requests: first purchase, daily, online and level gifts, sign-in and the lucky roulette.
    /// </summary>
    public class Module_29
    {
        /// <summary>The first-purchase reward's state.</summary>
        public static void write_29_9(MemoryStream msdata)
        {
        }

        /// <summary>Claim the first-purchase reward.</summary>
        public static void write_29_10(MemoryStream msdata)
        {
        }
    }
}
