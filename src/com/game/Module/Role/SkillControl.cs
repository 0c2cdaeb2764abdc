using com.game;
using com.game.data;
using com.game.manager;
using com.game.module.fight.arpg;
using com.game.module.test;
using com.net.interfaces;
using com.u3d.bases.consts;
using com.u3d.bases.display;
using Proto;

namespace Com.Game.Module.Role
{
    /// <summary>
    /// The fight's replies: a hit (13.2) lowers its target's HP through DamageCheck. Roles are named
    /// on the wire by their kind (ActorType) and id.
    /// </summary>
    public class SkillControl : BaseControl<SkillControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("3330", Fun_13_2);
        }

        private void Fun_13_2(INetData data)
        {
            SkillDamageMsg_13_2 msg = new SkillDamageMsg_13_2();
            msg.read(data.GetMemoryStream());
            ActionDisplay target = FindActor(msg.targetType, msg.targetId);
            if (target != null && target.Controller != null)
            {
                DamageCheck.Instance.TakeHurt(FindActor(msg.attackerType, msg.attackerId), target,
                    BaseDataMgr.instance.GetSysSkillBaseVo(msg.skillId), msg.hurt);
            }
        }

        /// <summary>The role on the map of that kind (ActorType) and id, or null.</summary>
        public static ActionDisplay FindActor(byte actorType, uint id)
        {
            switch ((ActorType)actorType)
            {
                case ActorType.GENERAL_ROLE:
                    return AppMap.Instance.GetMonster(id.ToString());
                case ActorType.PLAYER:
                    return AppMap.Instance.GetPlayer(id);
                case ActorType.TRUMP:
                    return AppMap.Instance.GetPet(id.ToString());
            }
            return null;
        }

        /// <summary>The kind (ActorType) that names display on the wire: a pet, a monster, else a player.</summary>
        public static byte ActorTypeOf(BaseDisplay display)
        {
            switch (display.Type)
            {
                case DisplayType.PET:
                    return (byte)ActorType.TRUMP;
                case DisplayType.MONSTER:
                    return (byte)ActorType.GENERAL_ROLE;
            }
            return (byte)ActorType.PLAYER;
        }
    }
}
