using System.IO;

namespace Proto
{
    /// <summary>
    /// Friend requests: the friends (12.1), the requests to befriend the player (12.2) and the
    /// players near him (12.3) have no fields; a search (12.4) sends the name looked for.
    /// </summary>
    public class Module_12
    {
        public static void write_12_1(MemoryStream msdata)
        {
        }

        public static void write_12_2(MemoryStream msdata)
        {
        }

        public static void write_12_3(MemoryStream msdata)
        {
        }

        public static void write_12_4(MemoryStream msdata, string name)
        {
            proto_util.writeString(msdata, name);
        }
    }
}
