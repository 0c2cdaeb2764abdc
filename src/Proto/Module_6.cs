using System.IO;

namespace Proto
{
    /// <summary>
    /// Task requests.
    /// </summary>
    public class Module_6
    {
        /// <summary>The player's tasks: no fields.</summary>
        public static void write_6_1(MemoryStream msdata)
        {
        }
    }
}
