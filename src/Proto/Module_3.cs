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
    }
}
