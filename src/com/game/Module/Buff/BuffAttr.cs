/*
 * Recalculates a role's attributes and state flags from its buff list. CalcAttr first resets the
 * role to a base snapshot: monsters and trumps through MapMode and BuffMode, players through
 * GetPlayerBaseAttr. If no snapshot is found the role is left unchanged. Each buff's value array
 * from BuffMode either adds a state bit or adds a change to one attribute. The changes are summed
 * per attribute in a dictionary and written back in one pass, so percentage buffs are taken from
 * the base values and not from other buffs.
 */
using System.Linq;
using com.game.data;
using com.game.consts;
using Proto;
using Com.Game.Utils;
using com.net;
using com.game.module.test;
using com.game.manager;
using System;
using System.Collections.Generic;
using com.game.vo;
using com.u3d.bases.display;
using com.game;
using com.u3d.bases.display.character;
using com.game.module.fight.vo;
using com.u3d.bases.consts;
using com.game.module.map;
using com.u3d.bases.controller;
using com.game.Public.Hud;
using Com.Game.Module.Adventure;
using Com.Game.Module.Arena;
using Com.Game.Module.GuardShengZong;
using Assets.Scripts.com.game.module.StateLevel;

using com.game.module.effect;
using com.game.module.fight.arpg;

namespace Com.Game.Module.Buff
{
    public class BuffAttr : Singleton<BuffAttr>
    {
        /// <summary>
        /// buff对属性的修改
        /// </summary>
        public void CalcAttr(BaseRoleVo roleVo)
        {
            // Decides whether the recalculation may run; a false result means no base snapshot was
            // applied.
            bool bCalc = false;
            if (roleVo.Type == GameActorType.ENEMY)
            {
                bCalc = MapMode.Instance.GetMonsterBaseAttr(roleVo as MonsterVo);
            }
            else if (roleVo.Type == GameActorType.TRUMP)
            {
                bCalc = BuffMode.Instance.GetTrumpBaseAttr(roleVo as TrumpVo);
            }
            else
            {
                bCalc = GetPlayerBaseAttr(roleVo as PlayerVo);
            }
            // Without a base reset, adding buff changes again would stack them on values that
            // already include them.
            if (!bCalc)
            {
                return;
            }

            List<PCustomDataType.PBuff> list = roleVo.MeBuff;

            //加成总和
            Dictionary<int, int> count = new Dictionary<int, int>();
            // Rebuilt from zero on every call, so a state whose buff is gone is cleared.
            uint stateFlag = 0;
            //遍历属性加成
            foreach (PCustomDataType.PBuff buff in list)
            {
                int[] formula = BuffMode.Instance.GetBuffValues(buff.id, buff.lvl);
                // Value arrays are expected as [attribute id or state code, mode, amount]; shorter
                // or missing arrays are skipped.
                if ((formula == null) || (formula.Count() < 3))
                {
                    continue;
                }
                int value = formula[0];
                // A first value of 100 or more is a state code rather than an attribute; its flag
                // bit is ORed in and a zero flag is ignored.
                if (value >= 100) //状态
                {
                    uint flag = BuffMode.Instance.GetBuffStateFlag(value);
                    if (flag > 0)
                    {
                        stateFlag |= flag;
                    }
                    continue;
                }

                // Only buffs configured as ATTRIBUTE type change values; other types are skipped
                // here.
                SysBuffVo sb = BaseDataMgr.instance.GetSysBuffVo(buff.id, buff.lvl);
                if (sb.type != (int)BuffType.ATTRIBUTE)
                {
                    continue;
                }

                int valueCount = formula[2];
                if (formula[1] == 1) //公式
                {
                    //原值:基础值
                    int oriValue = (int)VoUtils.GetAttrValueById(roleVo, value);
                    // Mode 1 reads the amount in units of 1/10000 of the base value: base 5000
                    // with amount 1500 gives 750. Because attributes are written only after this
                    // loop, the base is read here and not a value already raised by another buff.
                    valueCount = (int)((float)oriValue / 10000 * formula[2]);
                }
                // Debuffs subtract the same amount.
                if (buff.isDebuff == 1)  //debuff
                {
                    valueCount = -valueCount;
                }
                //加成叠加
                ChangeAttrDic(count, value, valueCount);
            }

            //属性加成
            foreach (var item in count)
            {
                // The summed change is applied to the base value and clamped at zero before the
                // cast to uint: base 100 with -150 becomes 0.
                int oriValue = (int)VoUtils.GetAttrValueById(roleVo, item.Key);
                uint next = (uint)Math.Max(oriValue + item.Value, 0);
                VoUtils.SetAttrValueById(roleVo, item.Key, next);
            }

            //状态改变
            if (roleVo.StateFlag != stateFlag)
            {
                // Replaces the whole flag set with the bits gathered from the current buffs.
                roleVo.StateFlag = stateFlag;
            }
        }


        /// <summary>
        /// Sums changes per attribute id, so +200 then -50 on the same id leaves 150.
        /// </summary>
        private void ChangeAttrDic(Dictionary<int, int> addAttrs, int attrId, int value)
        {
            if (addAttrs.ContainsKey(attrId))
            {
                addAttrs[attrId] = addAttrs[attrId] + value;
            }
            else
            {
                addAttrs.Add(attrId, value);
            }
        }

        private bool GetPlayerBaseAttr(PlayerVo playerVo)
        {
            // A role that is not a PlayerVo arrives here as null and gets no recalculation.
            if (playerVo == null)
            {
                return false;
            }
            PlayerVo baseVo = null;
            // The base snapshot depends on the current map; on maps that match none of these
            // checks the result is false and the player's attributes are left unchanged.
            if(AppMap.Instance.mapParser.MapVo.subtype == (int)MapSubType.ADVENTRUE)
            {
                baseVo = AdventureMode.Instance.baseVsPlayerAttr;
            }
            else if(AppMap.Instance.mapParser.MapId == 60001) //竞技场地图
            {
                // Map 60001 is the arena map, per the original comment.
                baseVo = ArenaMode.Instance.baseVsPlayerAttr;
            }
            else if (AppMap.Instance.mapParser.MapVo.type == (int)MapType.TYPE_HUODONG && AppMap.Instance.mapParser.MapVo.subtype == 18)
            {
                baseVo = StateLevelModel.Instance.DevilMeBaseAttrVo;
            }
            else if (GuardMode.Instance.bGuardMap)
            {
                // On guard maps each player has their own snapshot, looked up by id.
                baseVo = GuardMode.Instance.GetBaseAttr(playerVo.Id);
            }
            if (baseVo == null)
            {
                return false;
            }

            // Only maximum and combat values are copied; CurHp and CurMp stay as they are.
            playerVo.Hp = baseVo.Hp;
            playerVo.Mp = baseVo.Mp;
            playerVo.Att = baseVo.Att;
            playerVo.Def = baseVo.Def;
            playerVo.Hit = baseVo.Hit;
            playerVo.Dodge = baseVo.Dodge;
            playerVo.Crit = baseVo.Crit;
            playerVo.Flex = baseVo.Flex;
            playerVo.HurtRe = baseVo.HurtRe;
            playerVo.Speed = baseVo.Speed;

            // Elemental attack and defense values are reset as well, since buffs may change them
            // too.
            playerVo.AttFire = baseVo.AttFire;
            playerVo.AttGold = baseVo.AttGold;
            playerVo.AttWood = baseVo.AttWood;
            playerVo.AttWater = baseVo.AttWater;
            playerVo.AttEarth = baseVo.AttEarth;
            playerVo.DefFire = baseVo.DefFire;
            playerVo.DefGold = baseVo.DefGold;
            playerVo.DefWood = baseVo.DefWood;
            playerVo.DefWater = baseVo.DefWater;
            playerVo.DefEarth = baseVo.DefEarth;
            return true;
        }

    }
}
