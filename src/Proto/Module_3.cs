using System.IO;

namespace Proto
{
    /// <summary>
    /// Role requests.
    /// </summary>
    public class Module_3
    {
        /// <summary>The buffs on the player: no fields.</summary>
        public static void write_3_2(MemoryStream msdata)
        {
        }

        /// <summary>Another player's role, equipment and guild: his id.</summary>
        public static void write_3_20(MemoryStream msdata, uint roleId)
        {
            proto_util.writeUInt(msdata, roleId);
        }

        /// <summary>A point balance: the shop type (1 PvP, 2 tower).</summary>
        public static void write_3_51(MemoryStream msdata, byte type)
        {
            proto_util.writeUByte(msdata, type);
        }

        /// <summary>Buying gold: the day's buys and prices.</summary>
        public static void write_3_42(MemoryStream msdata)
        {
        }

        /// <summary>Buy gold with diamonds: type 1 one buy, 2 a batch.</summary>
        public static void write_3_43(MemoryStream msdata, byte type)
        {
            proto_util.writeUByte(msdata, type);
        }

        /// <summary>Buy stamina with diamonds: no fields.</summary>
        public static void write_3_6(MemoryStream msdata)
        {
        }
    }
}
