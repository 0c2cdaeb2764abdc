using com.game.data;
using com.game.module.fight.vo;
using com.game.utils;
using com.game.vo;
using com.u3d.bases.display;
using Com.Game.Module.Buff;
using UnityEngine;

namespace com.game.module.fight.arpg
{
    /// <summary>
    /// What a skill does to the roles it reaches. DoSkillBuff puts on a target the buffs of the
    /// skill's buff_list meant for the target's kind: the list holds [kind, buff id, level] groups,
    /// the kinds being TARGET_SELF (the user), TARGET_ENEMY, TARGET_MASTER (a pet's master) and
    /// TARGET_FRIEND (anyone on the user's side).
    /// </summary>
    public class DamageCheck
    {
        public const int TARGET_SELF = 1;
        public const int TARGET_ENEMY = 2;
        public const int TARGET_MASTER = 3;
        public const int TARGET_FRIEND = 4;

        public static readonly DamageCheck Instance = new DamageCheck();

        /// <summary>
        /// Another role (not the player) takes hurt from attacker's skill: its HP falls from curHp,
        /// not below 0, and its model shows the hit. A role brought to 0 dies (OtherDead).
        /// </summary>
        public void OtherReduceHp(BaseRoleVo roleVo, ActionDisplay display, BaseDisplay attacker, uint hurt, uint curHp, SysSkillBaseVo skillVo, bool isCrit, bool isMiss)
        {
            if (isMiss)
            {
                return;
            }
            if (hurt >= curHp)
            {
                OtherDead(roleVo, display, attacker == null || attacker.Controller == null ? null : attacker.Controller.transform, curHp, skillVo);
                return;
            }
            roleVo.CurHp = curHp - hurt;
            display.StartShowModelBeAttackedEffect();
        }

        /// <summary>Another role takes its last hurt, from the attacker at attackerTransform: its HP goes to 0 and it plays its death.</summary>
        public void OtherDead(BaseRoleVo roleVo, ActionDisplay display, Transform attackerTransform, uint hurt, SysSkillBaseVo skillVo)
        {
            roleVo.CurHp = 0;
            if (display.Controller != null && display.Controller.AttackController != null)
            {
                ActionVo vo = new ActionVo();
                vo.ActionType = "death";
                display.Controller.AttackController.AddAttackList(vo, true);
            }
        }

        /// <summary>
        /// Puts on target the skill's buffs for targetType, from attacker; needSyn tells the server.
        /// A dead target gets none.
        /// </summary>
        public void DoSkillBuff(SysSkillBaseVo skillVo, ActionDisplay target, bool needSyn, int targetType, BaseDisplay attacker)
        {
            if (skillVo == null || target == null)
            {
                return;
            }
            BaseRoleVo targetVo = target.GetMeVoByType<BaseRoleVo>();
            if (targetVo == null || targetVo.CurHp == 0)
            {
                return;
            }
            int[] buffs = StringUtils.GetArrayStringToInt(skillVo.buff_list);
            for (int i = 0; i + 2 < buffs.Length; i += 3)
            {
                if (buffs[i] == targetType)
                {
                    BuffMode.Instance.AddBuff((uint)buffs[i + 1], (uint)buffs[i + 2], target, needSyn, attacker);
                }
            }
        }
    }
}
