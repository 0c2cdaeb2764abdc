using System.IO;

namespace Proto
{
    /// <summary>
    /// Dungeon requests: leaving a dungeon, star boxes, cave
    /// exploration (30, 31), the five-element trial (41, 43) and the team dungeons (50 to 54).
    /// </summary>
    public class Module_8
    {
        /// <summary>Leave the dungeon the player is in.</summary>
        public static void write_8_2(MemoryStream msdata)
        {
        }

        /// <summary>Take star box phase (1 to 3) of stage group groupId.</summary>
        public static void write_8_3(MemoryStream msdata, uint groupId, byte phase)
        {
            proto_util.writeUInt(msdata, groupId);
            proto_util.writeUByte(msdata, phase);
        }

        public static void write_8_30(MemoryStream msdata)
        {
        }

        public static void write_8_31(MemoryStream msdata)
        {
        }

        public static void write_8_41(MemoryStream msdata)
        {
        }

        /// <summary>The team dungeons of today, the tries left.</summary>
        public static void write_8_50(MemoryStream msdata)
        {
        }

        /// <summary>Look for a team for team dungeon id (type 1: alone, with strangers).</summary>
        public static void write_8_51(MemoryStream msdata, byte type, uint id)
        {
            proto_util.writeUByte(msdata, type);
            proto_util.writeUInt(msdata, id);
        }

        /// <summary>Stop looking for a team.</summary>
        public static void write_8_52(MemoryStream msdata)
        {
        }

        /// <summary>May the player invite guild members to team dungeon id?</summary>
        public static void write_8_53(MemoryStream msdata, uint id)
        {
            proto_util.writeUInt(msdata, id);
        }

        /// <summary>Make a team (a room) for team dungeon id.</summary>
        public static void write_8_54(MemoryStream msdata, uint id)
        {
            proto_util.writeUInt(msdata, id);
        }

        /// <summary>Take the trial's reward: type 0 free, 1 double (spends energy).</summary>
        public static void write_8_43(MemoryStream msdata, byte type)
        {
            proto_util.writeUByte(msdata, type);
        }
    }
}
