using System.IO;

namespace Proto
{
    /// <summary>
    /// Guild requests.
    /// </summary>
    public class Module_43
    {
        /// <summary>The pets that the guild's members rent out.</summary>
        public static void write_43_1(MemoryStream msdata)
        {
        }

        /// <summary>The guild's members (for a team made with them).</summary>
        public static void write_43_2(MemoryStream msdata)
        {
        }
    }
}
