/*
 * Applies the HP and MP effect of one buff tick. TriggerEvent reads the buff's value array from
 * BuffMode and sends debuffs and buffs to separate handlers. Both handlers compute the amount the
 * same way, as a flat value or a share of an attribute, and act only when the attribute is HP or
 * MP. Heals and HP losses update the role and its HUD. MP changes, and HP changes to the player's
 * own character, are reported to the server through BuffControl.BuffUpdateHpMp.
 */
using System.Linq;
using com.game.data;
using com.u3d.bases.display.character;
using com.game.vo;
using Proto;
using com.game.module.test;
using com.u3d.bases.consts;
using com.game.consts;
using Assets.Scripts.com.game.consts;
using com.game.Public.Hud;
using System;
using com.game.manager;
using com.game.module.effect;
using UnityEngine;
using com.game;
using com.u3d.bases.display;
using com.game.module.fight.vo;
using com.game.utils;
using com.game.module.fight.arpg;

namespace Com.Game.Module.Buff
{
    public class BuffEffect : Singleton<BuffEffect>
    {
        public void TriggerEvent(PCustomDataType.PBuff buff, SysBuffVo buffVo, BaseRoleVo roleVo, ActionDisplay actionDisplay)
        {
            // Nothing is applied while the player's own character is not on the map.
            if (AppMap.Instance.me == null) return;
            int[] valueArray = BuffMode.Instance.GetBuffValues(buff.id, buff.lvl);
            // At least three values are required, as [attribute id, mode, amount]; shorter arrays
            // do nothing.
            if (valueArray.Count() > 2)
            {
                if (buffVo.is_debuff)
                {
                    TriggerDebuffEvent(roleVo, actionDisplay, valueArray, buff);
                }
                else
                {
                    TriggerBuffEvent(roleVo, actionDisplay, valueArray, buff);
                }
            }
        }

        /// <summary>
        /// 触发buff
        /// </summary>
        private void TriggerBuffEvent(BaseRoleVo roleVo,ActionDisplay actionDisplay, int[] valueArray, PCustomDataType.PBuff buff)
        {
            // The amount is cast to uint, so a negative configured amount becomes a very large
            // value.
            uint value = (uint)valueArray[2];
            int t = valueArray[0];
            if (valueArray[1] == 1) //公式
            {
                uint ori = VoUtils.GetAttrValueById(roleVo, t);
                // Mode 1 is a share in 1/10000 of the role's attribute: 8000 with an amount of 500
                // gives 400.
                value = (uint)((float)ori / 10000 * value);
            }

            // Only HP and MP have an effect; every other attribute id is ignored here.
            switch ((PropertyConst)t)
            {
                case PropertyConst.hp: //hp
                    AddHp(actionDisplay, roleVo,  buff.id, value);
                    break;
                case PropertyConst.mp:  //mp
                    AddMp(buff.id, value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 触发debuff
        /// </summary>
        private void TriggerDebuffEvent(BaseRoleVo roleVo, ActionDisplay actionDisplay, int[] valueArray, PCustomDataType.PBuff buff)
        {
            uint value = (uint)valueArray[2];
            int t = valueArray[0];
            if (valueArray[1] == 1) //公式
            {
                uint ori = VoUtils.GetAttrValueById(roleVo, t);
                value = (uint)((float)ori / 10000 * value);
            }

            switch ((PropertyConst)t)
            {
                case PropertyConst.hp: //hp
                    // The player's own HP is changed through MeVo; other roles go through
                    // DamageCheck.
                    if (roleVo.Id == MeVo.instance.Id)   //玩家自己
                    {
                        ReduceHpMe(roleVo, buff.id, value);
                    }
                    else
                    {
                        ReduceHpOther( roleVo, actionDisplay,  buff.id, value);
                    }
                    break;
                case PropertyConst.mp:
                    ReduceMp(buff.id, value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 加血
        /// </summary>
        private void AddHp(ActionDisplay actionDisplay, BaseRoleVo roleVo, uint buff_id, uint value)
        {
            // Heals go to roleVo's HP, but only the player's own heal is reported to the server.
            if (roleVo.CurHp <= 0) return;   //死了
            // The heal is capped at the missing HP: max 1000 and current 950 give at most 50, and
            // full HP gives 0, so nothing happens.
            value = Math.Min(value, roleVo.Hp - roleVo.CurHp);
            if (value <= 0)
            {
                return;
            }
            // Changes only the VO's current HP; the text below shows the amount.
            roleVo.CurHp += value;

            //血条数字
            Vector3 p = actionDisplay.Controller.transform.position;
            // The text is placed at the top of the role's collider.
            p.y = actionDisplay.BoxCollider.size.y + p.y;
            HeadInfoItemManager.Instance.ShowHeadInfo(LanguageManager.GetWord("BuffEffect_100") + value, ColorConst.FIGHT_SHENGMING, p, 4, HeadInfoItemType.TypePetTalentHp, 2, 36);
            // Only a heal on the player's own character is reported; heals on other roles stay
            // local.
            if (MeVo.instance.Id == roleVo.Id)
            {
                BuffControl.Instance.BuffUpdateHpMp(buff_id,MeVo.instance.CurHp, MeVo.instance.CurMp);
            }
        }

        /// <summary>
        /// 减HP 自己
        /// </summary>
        private void ReduceHpMe(BaseRoleVo roleVo, uint buff_id, uint value)
        {
            // The loss is capped at the current HP, so it cannot go below zero.
            value = Math.Min(value, MeVo.instance.CurHp);
            if (value <= 0) { return; }
            MeVo.instance.CurHp -= value;
            // Reaching zero queues a death action on the player's attack controller.
            if (MeVo.instance.CurHp <= 0)
            {
                ActionVo avo = new ActionVo();
                avo.ActionType = "death";
                MeVo.instance.Controller.AttackController.AddAttackList(avo, true);
            }

            // The HUD shows the loss and the remaining HP in yellow.
            MeVo.instance.Controller.AiController.AddHudView(false, false, false,(int) value, (int)MeVo.instance.CurHp, Color.yellow);

            //上报buff后hpmp信息
            BuffControl.Instance.BuffUpdateHpMp(buff_id, MeVo.instance.CurHp, MeVo.instance.CurMp);
        }

        /// <summary>
        /// 减hp GW
        /// </summary>
        private void ReduceHpOther(BaseRoleVo roleVo, ActionDisplay actionDisplay, uint buff_id, uint value)
        {
            // Capped at current HP; a zero result leaves the role untouched.
            value = Math.Min(value, roleVo.CurHp);
            if (value <= 0) { return; }
            // A loss that would reach zero is sent to DamageCheck as a death, with the full
            // current HP as the amount.
            if (roleVo.CurHp - value <= 0)
            {
                // The player's skill controller transform is passed as the source of the kill.
                DamageCheck.Instance.OtherDead(roleVo, actionDisplay, MeVo.instance.Controller.SkillController.transform, roleVo.CurHp, null);
            }
            else
            {
                DamageCheck.Instance.OtherReduceHp(roleVo, actionDisplay, null, value, roleVo.CurHp, null, false, false);
            }
            // The HUD reads CurHp after DamageCheck has handled the loss.
            actionDisplay.Controller.AiController.AddHudView(false, false, false, (int)value, (int)roleVo.CurHp, ColorConst.Blood);
        }

        /// <summary>
        /// 加mp 
        /// </summary>
        private void AddMp(uint buff_id, uint value)
        {
            // MP effects always change the player's own MeVo, whatever role the buff is on; the
            // gain is capped at the missing MP.
            value = Math.Min(value, MeVo.instance.Mp - MeVo.instance.CurMp);
            if (value <= 0) { return; }
            MeVo.instance.CurMp += value;
            BuffControl.Instance.BuffUpdateHpMp(buff_id, MeVo.instance.CurHp, MeVo.instance.CurMp);
           
        }

        /// <summary>
        /// 减mp 
        /// </summary>
        private void ReduceMp(uint buff_id, uint value)
        {
            // The loss is capped at current MP, so it cannot go below zero.
            value = Math.Min(value, MeVo.instance.CurMp);
            if (value <= 0) { return; }
            MeVo.instance.CurMp -= value;
            BuffControl.Instance.BuffUpdateHpMp(buff_id, MeVo.instance.CurHp, MeVo.instance.CurMp);
        }
    }
}
