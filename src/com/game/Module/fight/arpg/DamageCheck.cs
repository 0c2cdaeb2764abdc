using com.game.consts;
using com.game.data;
using com.game.module.fight.skill;
using com.game.module.fight.vo;
using com.game.module.map;
using com.game.utils;
using com.game.vo;
using com.u3d.bases.display;
using com.u3d.bases.controller;
using com.u3d.bases.display.character;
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

        /// <summary>
        /// Another role takes its last hurt, from the attacker at attackerTransform: its HP goes to 0
        /// and it plays its death; a pet waits for its revival (TrumpTalentSkillController.PetDead).
        /// </summary>
        public void OtherDead(BaseRoleVo roleVo, ActionDisplay display, Transform attackerTransform, uint hurt, SysSkillBaseVo skillVo)
        {
            roleVo.CurHp = 0;
            if (display.Controller != null && display.Controller.AttackController != null)
            {
                ActionVo vo = new ActionVo();
                vo.ActionType = "death";
                display.Controller.AttackController.AddAttackList(vo, true);
            }
            if (display is PetDisplay && display.Controller != null)
            {
                display.Controller.trumpSkillController.PetDead();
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

        /// <summary>
        /// True when damage's skill, used from transform, reaches target: the target stands within
        /// the skill's mon_spacing (thousandths of a unit, scaled by the user's size).
        /// </summary>
        public bool IsSkillCovered(Damage damage, Transform transform, ActionDisplay target)
        {
            if (damage.skillVo == null || target.Controller == null)
            {
                return false;
            }
            Vector3 offset = target.Controller.transform.position - transform.position;
            offset.y = 0f;
            return offset.magnitude <= damage.skillVo.mon_spacing * 0.001f * transform.localScale.x;
        }

        /// <summary>
        /// target takes hurt from attacker's skill (as the server tells): a crystal shield around a
        /// player absorbs it, a pet's open dodge window makes it miss; else the player's own HP
        /// falls (at 0 he dies) or another role's through OtherReduceHp, and the hurt shows over
        /// the role. A sleeping target wakes. The pets' effects run on it (a pet's hit lands, a pet
        /// is hit), and the pets note it as their targets: whoever hit their master or them, and
        /// whom their master hit.
        /// </summary>
        public void TakeHurt(ActionDisplay attacker, ActionDisplay target, SysSkillBaseVo skillVo, uint hurt)
        {
            BaseRoleVo vo = target.GetMeVoByType<BaseRoleVo>();
            PlayerDisplay player = target as PlayerDisplay;
            PetDisplay pet = target as PetDisplay;
            if (vo.CurHp == 0 || (player != null && CrystalShieldMgr.instance.CheckAbsorb(vo.Id, target.Controller.transform.position, hurt)))
            {
                return;
            }
            if (pet != null && TrumpTalentSkillController.CheckHurtAddShieldMiss((TrumpVo)vo))
            {
                target.Controller.AiController.AddHudView(false, true, false, 0, (int)vo.CurHp, ColorConst.Blood);
                return;
            }
            if (vo == MeVo.instance)
            {
                vo.CurHp = hurt >= vo.CurHp ? 0 : vo.CurHp - hurt;
                if (vo.CurHp == 0)
                {
                    ActionVo death = new ActionVo();
                    death.ActionType = ActionType.ACTION_NAME_DEATH;
                    vo.Controller.AttackController.AddAttackList(death, true);
                }
            }
            else
            {
                OtherReduceHp(vo, target, attacker, hurt, vo.CurHp, skillVo, false, false);
            }
            target.Controller.AiController.AddHudView(false, false, false, (int)hurt, (int)vo.CurHp, ColorConst.Blood);
            BuffMode.Instance.AwakeAfterBeAttack(target, AppMap.Instance.mapParser.IsPVPMap);
            if (attacker == null)
            {
                return;
            }
            PetDisplay attackerPet = attacker as PetDisplay;
            if (attackerPet != null && attackerPet.Controller != null)
            {
                TrumpVo attackerVo = attackerPet.GetMeVoByType<TrumpVo>();
                attackerPet.Controller.trumpSkillController.PetAttackOther(attackerPet, attackerVo, target, vo);
                attackerPet.Controller.trumpSkillController.BloodSucking(attackerPet, attackerVo, hurt);
            }
            if (pet != null)
            {
                pet.Controller.trumpSkillController.PetBeAttack(pet, (TrumpVo)vo, attacker, hurt);
            }
            if (player != null && player.PetDisplay != null)
            {
                player.PetDisplay.attackMasterDisplay = attacker;
            }
            if (target is PetDisplay)
            {
                ((PetDisplay)target).attackPetDisplay = attacker;
            }
            if (attacker is PlayerDisplay && ((PlayerDisplay)attacker).PetDisplay != null)
            {
                ((PlayerDisplay)attacker).PetDisplay.masterAttackDisplay = target;
            }
        }
    }
}
