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
    }
}
