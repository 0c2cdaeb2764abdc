using System.IO;

namespace Proto
{
    /// <summary>
    /// Skill requests.
    /// </summary>
    public class Module_13
    {
        /// <summary>A role uses a skill: who (ActorType) and its id, the skill, and where it stands (x and z in hundredths).</summary>
        public static void write_13_1(MemoryStream msdata, byte actorType, uint actorId, uint skillId, ushort x, ushort y)
        {
            proto_util.writeUByte(msdata, actorType);
            proto_util.writeUInt(msdata, actorId);
            proto_util.writeUInt(msdata, skillId);
            proto_util.writeUShort(msdata, x);
            proto_util.writeUShort(msdata, y);
        }

        /// <summary>A skill put a buff on a pet: the pet, the buff, its level, who gave it (ActorType) and its id.</summary>
        public static void write_13_14(MemoryStream msdata, uint petId, uint buffId, ushort level, byte actorType, uint actorId)
        {
            proto_util.writeUInt(msdata, petId);
            proto_util.writeUInt(msdata, buffId);
            proto_util.writeUShort(msdata, level);
            proto_util.writeUByte(msdata, actorType);
            proto_util.writeUInt(msdata, actorId);
        }

        /// <summary>The player put a crystal shield: the skill, the tile x and y, the shield's HP.</summary>
        public static void write_13_20(MemoryStream msdata, uint skillId, ushort x, ushort y, uint maxHp)
        {
            proto_util.writeUInt(msdata, skillId);
            proto_util.writeUShort(msdata, x);
            proto_util.writeUShort(msdata, y);
            proto_util.writeUInt(msdata, maxHp);
        }

        /// <summary>The player's crystal shield is gone: no fields.</summary>
        public static void write_13_21(MemoryStream msdata)
        {
        }

        /// <summary>The player's skill took mana from another player: its id, the mana taken.</summary>
        public static void write_13_22(MemoryStream msdata, uint roleId, ushort mp)
        {
            proto_util.writeUInt(msdata, roleId);
            proto_util.writeUShort(msdata, mp);
        }
    }
}
