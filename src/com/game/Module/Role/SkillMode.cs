using System.IO;
using com.game;
using com.game.module.test;
using Proto;

namespace Com.Game.Module.Role
{
    /// <summary>
    /// The player's skills, and what the player's skills do on a synced map that the server must
    /// know: a crystal shield placed (13.20) or gone (13.21), and mana taken from another player
    /// (13.22); and the skills roles use (13.1).
    /// </summary>
    public class SkillMode : BaseMode<SkillMode>
    {
        /// <summary>DataUpdate code: the skills in the common skill bar changed.</summary>
        public const int UPDATE_COMMON_SKILL = 3;

        public void AddCrystalShield(uint skillId, ushort x, ushort y, uint maxHp)
        {
            MemoryStream stream = new MemoryStream();
            Module_13.write_13_20(stream, skillId, x, y, maxHp);
            AppNet.gameNet.send(stream, 13, 20);
        }

        public void RemoveCrystalShield()
        {
            MemoryStream stream = new MemoryStream();
            Module_13.write_13_21(stream);
            AppNet.gameNet.send(stream, 13, 21);
        }

        public void SendChangeOtherMp(uint roleId, ushort mp)
        {
            MemoryStream stream = new MemoryStream();
            Module_13.write_13_22(stream, roleId, mp);
            AppNet.gameNet.send(stream, 13, 22);
        }

        /// <summary>Asks the server to apply a role's skill (13.1); it answers with the hits (13.2).</summary>
        public void SendUseSkill(byte actorType, uint actorId, uint skillId, ushort x, ushort y)
        {
            MemoryStream stream = new MemoryStream();
            Module_13.write_13_1(stream, actorType, actorId, skillId, x, y);
            AppNet.gameNet.send(stream, 13, 1);
        }
    }
}
