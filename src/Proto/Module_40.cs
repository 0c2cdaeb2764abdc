using System.IO;

namespace Proto
{
    /// <summary>
    /// Adventure requests.
    /// </summary>
    public class Module_40
    {
        /// <summary>The player's adventures.</summary>
        public static void write_40_1(MemoryStream msdata)
        {
        }

        /// <summary>Fight the opponent of adventure adventureId.</summary>
        public static void write_40_2(MemoryStream msdata, uint adventureId)
        {
            proto_util.writeUInt(msdata, adventureId);
        }

        /// <summary>
        /// The fight's end as the client saw it: result 1 won, 0 lost, the seconds left, and the
        /// player's and its pet's HP left in ten-thousandths.
        /// </summary>
        public static void write_40_3(MemoryStream msdata, byte result, ushort time, uint hpRate, uint petHpRate)
        {
            proto_util.writeUByte(msdata, result);
            proto_util.writeUShort(msdata, time);
            proto_util.writeUInt(msdata, hpRate);
            proto_util.writeUInt(msdata, petHpRate);
        }
    }
}
