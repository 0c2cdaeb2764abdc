using System.IO;

namespace Proto
{
    /// <summary>
    /// Map requests.
    /// </summary>
    public class Module_4
    {
        /// <summary>Where the own pet stands: x and z in hundredths, and isMoment when it was put there at once.</summary>
        public static void write_4_3(MemoryStream msdata, ushort x, ushort y, bool isMoment)
        {
            proto_util.writeUShort(msdata, x);
            proto_util.writeUShort(msdata, y);
            proto_util.writeBool(msdata, isMoment);
        }
    }
}
