/*
 * Keeps client-side buff state for the hero, monsters, other players and pets. Update calls
 * CheckBuffs every half second once SetMeBuff has set BuffInit. Each pass counts timed buffs down
 * by 500, fires interval effects, drops expired buffs, and recalculates attributes for every role
 * except the hero. AddBuff, RemoveBuff and BuffListChange edit each role's MeBuff list together
 * with its buff ID set, and report changes through BuffControl for the hero and, when asked, for
 * other targets. InitConfig must run before GetBuffValues or GetBuffStateFlag return anything.
 * SaveTrumpBaseAttr and GetTrumpBaseAttr keep trump stat snapshots by id.
 */
using System;
using System.Collections.Generic;


using UnityEngine;

using PCustomDataType;
using com.game;
using com.game.data;
using com.game.module.test;
using com.game.module.map;
using com.game.vo;
using com.game.manager;
using com.u3d.bases.display.character;
using com.game.module.battle;
using com.game.utils;
using com.u3d.bases.display;
using com.game.Public.Confirm;
using com.game.module;
using System.Linq;

namespace Com.Game.Module.Buff
{
    public class BuffMode : BaseMode<BuffMode>
    {

        public readonly int UPDATE_SYS_BUFF = 1;

        /// <summary>
        /// Event code that SetMeBuff passes to DataUpdate after it replaces the hero's buff list.
        /// </summary>
        public readonly int UPDATE_ME_BUFF = 1;

        /// <summary>
        /// Gates Update: it stays false until SetMeBuff runs, so no buff ticking happens before the
        /// hero's buffs are set.
        /// </summary>
        private bool BuffInit = false;

		/// <summary>
		/// Time.time value that must be passed before Update runs the next check. Each run moves it
		/// 0.5 s ahead, which matches the 500 taken off per pass in CheckExpire and CheckBuffsOne.
		/// </summary>
		private float nextTime = 0;

        /// <summary>
        /// Selectors for RemoveAllBuff: BUFF_ALL takes every buff, BUFF_ALL_BUFF takes only
        /// non-debuffs, and BUFF_ALL_DEBUFF takes only debuffs.
        /// </summary>
        public readonly int BUFF_ALL = 1;

        public readonly int BUFF_ALL_BUFF = 2;

        public readonly int BUFF_ALL_DEBUFF = 3;

        /// <summary>
        /// Buff id that makes AddBuff call SetUnbeatFlag on the target.
        /// </summary>
        private readonly int BUFFID_UNBEAT = 100011;

        /// <summary>
        /// Buff id that makes AddBuff record the attacker in the target's CharmTargetID and
        /// CharmTargetType.
        /// </summary>
        private readonly int BUFFID_CHARM = 100033;

        /// <summary>
        /// Parsed valueArray for each buff config, keyed by id * 100 + lvl. For example, id 1002 at
        /// lvl 3 gives key 100203. InitConfig fills it and GetBuffValues reads it.
        /// </summary>
        private Dictionary<int, int[]> BuffValues = new Dictionary<int, int[]>();

        /// <summary>
        /// Maps a buff attribute id to a state flag value. InitConfig fills it with fixed entries,
        /// and GetBuffStateFlag returns 0 for any id that is not listed.
        /// </summary>
        private Dictionary<int, uint> BuffStateFlags = new Dictionary<int, uint>();

        /// <summary>
        /// Trump stat snapshots keyed by trump Id. SaveTrumpBaseAttr writes them and
        /// GetTrumpBaseAttr copies them back.
        /// </summary>
        public Dictionary<ulong, TrumpVo> BaseTrumpAttrs = new Dictionary<ulong, TrumpVo>();

        public BuffMode()
            : base()
        {
        }

        /// <summary>
        /// 保存天神初始属性
        /// </summary>
        /// <param name="vo"></param>
        public void SaveTrumpBaseAttr(TrumpVo vo)
        {
            // Copies the listed stat fields one by one into a fresh TrumpVo. Only these fields are
            // stored.
            TrumpVo tVo = new TrumpVo();
            tVo.Hp = vo.Hp;
            tVo.Mp = vo.Mp;
            tVo.Att = vo.Att;
            tVo.Def = vo.Def;
            tVo.Hit = vo.Hit;
            tVo.Dodge = vo.Dodge;
            tVo.Crit = vo.Crit;
            tVo.Flex = vo.Flex;
            tVo.DefRe = vo.DefRe;
            tVo.HurtRe = vo.HurtRe;
            tVo.Hurt = vo.Hurt;
            tVo.AttFire = vo.AttFire;
            tVo.AttGold = vo.AttGold;
            tVo.AttWood = vo.AttWood;
            tVo.AttWater = vo.AttWater;
            tVo.AttEarth = vo.AttEarth;
            tVo.DefFire = vo.DefFire;
            tVo.DefGold = vo.DefGold;
            tVo.DefWood = vo.DefWood;
            tVo.DefWater = vo.DefWater;
            tVo.DefEarth = vo.DefEarth;
            // Saving again under the same Id overwrites the earlier snapshot instead of throwing
            // on a duplicate key.
            if (BaseTrumpAttrs.ContainsKey(vo.Id))
            {
                BaseTrumpAttrs[vo.Id] = tVo;
            }
            else
            {
                BaseTrumpAttrs.Add(vo.Id, tVo);
            }
        }

        /// <summary>
        /// Restores vo's stats from the snapshot saved under vo.Id and returns true. If there is no
        /// snapshot, it returns false and leaves vo unchanged.
        /// </summary>
        public bool GetTrumpBaseAttr(TrumpVo vo)
        {
            ulong id = vo.Id;
            if (BaseTrumpAttrs.ContainsKey(id))
            {
                TrumpVo tVo = BaseTrumpAttrs[id];
                vo.Hp = tVo.Hp;
                vo.Mp = tVo.Mp;
                // Att is the stored base plus the snapshot's attackByHurt, cast to uint. Every
                // other stat is copied unchanged.
                vo.Att = tVo.Att + (uint)tVo.attackByHurt;
                vo.Def = tVo.Def;
                vo.Hit = tVo.Hit;
                vo.Dodge = tVo.Dodge;
                vo.Crit = tVo.Crit;
                vo.Flex = tVo.Flex;
                vo.DefRe = tVo.DefRe;
                vo.HurtRe = tVo.HurtRe;
                vo.Hurt = tVo.Hurt;
                vo.AttFire = tVo.AttFire;
                vo.AttGold = tVo.AttGold;
                vo.AttWood = tVo.AttWood;
                vo.AttWater = tVo.AttWater;
                vo.AttEarth = tVo.AttEarth;
                vo.DefFire = tVo.DefFire;
                vo.DefGold = tVo.DefGold;
                vo.DefWood = tVo.DefWood;
                vo.DefWater = tVo.DefWater;
                vo.DefEarth = tVo.DefEarth;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 直接检测效果，无须发协议
        /// </summary>
        public void CheckBuffs()
        {
            // Skips the whole pass while a scene change is in progress, so no buff counts down or
            // triggers during that time.
            if (Singleton<MapMode>.Instance.IsChangingScene)
            {
                return;
            }

            //主角
            CheckBuffsOne(MeVo.instance, AppMap.Instance.me, (byte)PBuffType.Player_Other);

            //怪物
            List<ActionDisplay> temList;
            // Monster buffs are counted down here only when mapParser.NeedSyn is false.
            if (AppMap.Instance.mapParser.NeedSyn == false)
            {
                // Each display list is copied with ToList before the loop, so changes to the live
                // list during the pass do not disturb the iteration.
                temList = AppMap.Instance.monsterList.Cast<ActionDisplay>().ToList();
                foreach (ActionDisplay monsterDisplay in temList)
                {
                    BaseRoleVo baseRoleVo = monsterDisplay.GetMeVoByType<BaseRoleVo>();
                    CheckBuffsOne(baseRoleVo, monsterDisplay, (byte)PBuffType.Monster);
                }
            }

            //玩家
            temList = AppMap.Instance.playerList.Cast<ActionDisplay>().ToList();
            foreach (ActionDisplay playerDisplay in temList)
            {
                BaseRoleVo baseRoleVo = playerDisplay.GetMeVoByType<BaseRoleVo>();
                // Only other players that have an AiController are ticked. The hero is excluded
                // because it was handled above.
                if (playerDisplay.Controller != null && playerDisplay.Controller.AiController != null && baseRoleVo.Id != MeVo.instance.Id)
                {
                    CheckBuffsOne(baseRoleVo, playerDisplay, (byte)PBuffType.Player_Other);
                }
            }

            //宠物
            temList = AppMap.Instance.petList.Cast<ActionDisplay>().ToList();
            foreach (ActionDisplay petDisplay in temList)
            {
                BaseRoleVo baseRoleVo = petDisplay.GetMeVoByType<BaseRoleVo>();
                CheckBuffsOne(baseRoleVo, petDisplay, (byte)PBuffType.Pet);
            }
        }

        /// <summary>
        /// Ticks one role's buffs. The loop walks MeBuff backwards so RemoveAt(i) does not shift
        /// entries that have not been visited yet. Expired buffs are dropped, and the rest advance
        /// their interval timers. Attributes are recalculated once, after the loop, and only if
        /// something expired.
        /// </summary>
        private void CheckBuffsOne(BaseRoleVo roleVo, ActionDisplay actionDisplay, byte objType)
        {
            if (roleVo == null) return;
            List<PBuff> list = roleVo.MeBuff;
            bool needUpdateAttr = false;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                PBuff buff = list[i];
                bool expire = CheckExpire(buff);
                if (expire)
                {
                    needUpdateAttr = true;
                    list.RemoveAt(i);
                    roleVo.removeBuffID(buff.id);
                    // Pets lose expired buffs only locally. For other displays, BuffControl is
                    // told about the removal when the map needs sync or the role is the hero.
                    if (actionDisplay.Type != DisplayType.PET)   //宠物特殊处理
                    {
                        if (AppMap.Instance.mapParser.NeedSyn || roleVo == MeVo.instance)
                        {
                            Singleton<BuffControl>.Instance.RemoveBuff(objType, roleVo.Id, buff.id);
                        }
                    }
                }
                else
                {
                    SysBuffVo buffVo = BaseDataMgr.instance.GetSysBuffVo(buff.id, buff.lvl);
                    if (buffVo != null && buffVo.last_interval > 0)
                    {
                        // Each pass adds 500 ms. MakePBuff starts lastEffectTime at last_interval,
                        // so a fresh buff fires on its first pass. With interval 1200: 1700 fires
                        // and keeps 500, then 1000 waits, then 1500 fires and keeps 300.
                        // Subtracting the interval instead of zeroing keeps the leftover time.
                        buff.lastEffectTime += 500;  //毫秒
                        if (buff.lastEffectTime >= buffVo.last_interval)
                        {
                            Singleton<BuffEffect>.Instance.TriggerEvent(buff, buffVo, roleVo, actionDisplay);
                            buff.lastEffectTime = buff.lastEffectTime - (uint)buffVo.last_interval;
                        }
                    }
                }
            }
            //更新属性
            if (needUpdateAttr && roleVo != MeVo.instance)
            {//主角不再前端计算，都以后端为准
                Singleton<BuffAttr>.Instance.CalcAttr(roleVo);
            }
        }

        /// <summary>
        /// 检测是否已过有效期
        /// </summary>
        /// <param name="buff"></param>
        /// <returns></returns>
        private bool CheckExpire(PBuff buff)
        {
            // Only time-type and SPECIAL2 buffs count down here. Each call takes 500 off val, and
            // the buff expires once val is 500 or less, setting val to 0. For example, 1200
            // becomes 700, then 200, then expires. Other types never expire through this method.
            bool expire = false;
            switch (buff.type)
            {
                case (byte)BuffRemoveType.BUFF_LAST_TYPE_TIME://持续时间(单位s，1s衰减500)
                case (byte)BuffRemoveType.BUFF_LAST_TYPE_SPECIAL2:
                    expire = buff.val <= 500;
                    buff.val = expire ? 0 : buff.val - 500;
                    break;
                default:
                    break;
            }
            return expire;
        }

        /// <summary>
        /// Writes a state flag to the monster or player with objId. The hero is matched by Id
        /// before the player lookup. Unknown ids and any other type value are ignored.
        /// </summary>
        public void UpdateStateFlag(byte type, ulong objId, uint flag)
        {
            switch (type)
            {
                case (byte)PBuffType.Monster:
                    // Monsters are looked up by the string form of objId.
                    MonsterVo monsterVo = Singleton<MonsterMgr>.Instance.GetMonster(objId.ToString());
                    if (monsterVo != null)
                        monsterVo.StateFlag = flag;
                    break;
                case (byte)PBuffType.Player_Other:
                    if (MeVo.instance.Id == objId)
                    {
                        MeVo.instance.StateFlag = flag;
                    }
                    else
                    {
                        PlayerVo playerVo = PlayerMgr.instance.getPlayer(objId);
                        if (playerVo != null)
                            playerVo.StateFlag = flag;
                    }
                    break;                
            }
        }

        /// <summary>
        /// Must run before GetBuffValues and GetBuffStateFlag return data. A second call would
        /// throw in BuffValues.Add because the keys already exist.
        /// </summary>
        public void InitConfig()
        {
            Dictionary<uint, object>.ValueCollection valueCollection = BaseDataMgr.instance.GetDicByType<SysBuffVo>().Values;
            foreach (SysBuffVo vo in valueCollection)
            {
                string value = vo.valueArray;
                // Value strings of two characters or fewer are not stored, so GetBuffValues
                // returns null for those buffs.
                if (value.Length > 2)
                {
                    int key = vo.id * 100 + vo.lvl;
                    BuffValues.Add(key, StringUtils.GetArrayStringToInt(value));
                }
            }
            BuffStateFlags[100] = 3;
            BuffStateFlags[101] = 2;
            BuffStateFlags[102] = 7;
            BuffStateFlags[103] = 19;
            BuffStateFlags[105] = 8;
            BuffStateFlags[106] = 16;
            BuffStateFlags[107] = 1;
            BuffStateFlags[110] = 32;
        }

        public uint GetBuffStateFlag(int buffAttrId)
        {
            if (BuffStateFlags.ContainsKey(buffAttrId))
            {
                return BuffStateFlags[buffAttrId];
            }
            return 0;
        }

        /// <summary>
        /// Builds the same id * 100 + level key as InitConfig. It returns null when no parsed array
        /// was stored, so callers have to handle null.
        /// </summary>
        public int[] GetBuffValues(uint buffID, uint level)
        {
            int key = (int)buffID * 100 + (int)level;
            if (BuffValues.ContainsKey(key))
            {
                return BuffValues[key];
            }
            return null;
        }
		
		/// <summary>
		/// Runs CheckBuffs at most once every 0.5 s of Time.time, and only after SetMeBuff has set
		/// BuffInit.
		/// </summary>
		public void Update()
		{
			if (BuffInit && Time.time > nextTime) {
				nextTime = Time.time + 0.5f;
				CheckBuffs();
			}
		}
        public void SetMeBuff(List<PBuff> mebuff)
        {
            MeVo.instance.MeBuff = mebuff;
            // Listeners are notified before the durations below are scaled.
            DataUpdate(UPDATE_ME_BUFF);

            BuffInit = true;
            for (int i = 0; i < mebuff.Count; i++)
            {
                PBuff buff = MeVo.instance.MeBuff[i];
                if (buff.type == (byte)BuffRemoveType.BUFF_LAST_TYPE_TIME ||
                    buff.type == (byte)BuffRemoveType.BUFF_LAST_TYPE_SPECIAL2)
                {
                    // Time-type values arrive scaled down and are multiplied by 1000 here. For
                    // example, 3 becomes 3000, which CheckExpire lowers by 500 per pass: after
                    // five passes val is 500, and the sixth pass expires it, which is 3 s.
                    buff.val = buff.val * 1000;
                }
            }
            // The Buffer id list is rebuilt only when the hero's display exists.
            if (AppMap.Instance.me != null)
            {
                List<uint> list = new List<uint>();
                for (int i = 0; i < mebuff.Count; i++)
                {
                    list.Add(MeVo.instance.MeBuff[i].id);
                }
                MeVo.instance.Buffer = list;
            }
        }

        /// <summary>
        /// Fills addBuff from config. last_type values 1 to 4 map to BuffRemoveType values; any
        /// other value leaves type as it was. val takes last_val as is, without the * 1000 scaling
        /// applied in SetMeBuff.
        /// </summary>
        public void MakePBuff(SysBuffVo buffVo, PBuff addBuff)
        {
            addBuff.id = (uint)buffVo.id;
            addBuff.lvl = (byte)buffVo.lvl;
            // Starting at last_interval means the first tick in CheckBuffsOne already reaches the
            // threshold.
            addBuff.lastEffectTime = (uint)buffVo.last_interval;
            if (buffVo.is_debuff)
            {
                addBuff.isDebuff = 1;
            }
            else
            {
                addBuff.isDebuff = 0;
            }

            //对应后端
            switch (buffVo.last_type)
            {
                case 1://持续时间(单位s，1s衰减500)
                    addBuff.type = (byte)BuffRemoveType.BUFF_LAST_TYPE_TIME;
                    break;
                case 2://持续时间(单位ms，1s衰减1000)
                    addBuff.type = (byte)BuffRemoveType.BUFF_LAST_TYPE_SECOND;
                    break;
                case 3://有效次数(被攻击次数)
                    addBuff.type = (byte)BuffRemoveType.BUFF_LAST_TYPE_SPECIAL1;
                    break;
                case 4://有效次数(被治疗次数)
                    addBuff.type = (byte)BuffRemoveType.BUFF_LAST_TYPE_SPECIAL2;
                    break;
                default:
                    break;
            }
            addBuff.val = (uint)buffVo.last_val;
        }

        /// <summary>
        /// buffList holds flat id and level pairs. For example, [1001, 2, 1005, 1] means buff 1001
        /// at level 2 and buff 1005 at level 1. MeBuff is made to match: an entry with the same id
        /// and level is kept, a level change is replaced by a fresh buff, missing ids are added,
        /// and ids not in the pairs are removed. Attributes are recalculated at the end.
        /// </summary>
        public void BuffListChange(ActionDisplay actionDisplay, List<uint> buffList)
        {
            BaseRoleVo baseRoleVo = actionDisplay.GetMeVoByType<BaseRoleVo>();
            List<PBuff> list = baseRoleVo.MeBuff;
            List<uint> newBuffIds = new List<uint>();
            List<uint> newBuffs = new List<uint>();
            // Steps by 2 over the pairs, so buffList must have an even length.
            for (int i = 0; i < buffList.Count; i += 2)
            {
                bool needAdd = true;
                newBuffs.Add(buffList[i]);
                for (int j = 0; j < list.Count; j++)
                {
                    if (list[j].id == buffList[i])
                    {
                        if (list[j].lvl != buffList[i + 1])
                        {
                            // A level mismatch drops the old entry and leaves needAdd true, so a
                            // new PBuff for the new level is built below.
                            list.RemoveAt(j);
                        }
                        else
                        {
                            needAdd = false;
                        }
                        break;
                    }
                }
                if (needAdd == true)//添加新的BUFF
                {
                    PBuff addBuff = new PBuff();
                    SysBuffVo buffVo = BaseDataMgr.instance.GetSysBuffVo(buffList[i], buffList[i + 1]);
                    MakePBuff(buffVo, addBuff);
                    list.Add(addBuff);
                    baseRoleVo.AddBuffID((uint)buffVo.id);
                }
            }
            // Walks backwards so RemoveAt does not skip entries. newBuffs holds only the ids taken
            // from the pairs.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (newBuffs.Contains(list[i].id) == false)
                {
                    baseRoleVo.removeBuffID(list[i].id);
                    list.RemoveAt(i);
                }
            }
            //重新计算属性
            Singleton<BuffAttr>.Instance.CalcAttr(baseRoleVo);
        }

        /// <summary>
        /// Looks up the config by id and level, then hands off to the SysBuffVo overload.
        /// </summary>
        public void AddBuff(uint buffId, uint level, ActionDisplay actionDisplay, bool needSyn, BaseDisplay attDisplay)
        {
            SysBuffVo buffVo = BaseDataMgr.instance.GetSysBuffVo(buffId, level);
            AddBuff(buffVo, actionDisplay, needSyn, attDisplay);
        }

        /// <summary>
        /// Adds or refreshes one buff on a display. An existing entry with the same id is replaced,
        /// not stacked, and some targets are skipped outright.
        /// </summary>
        public void AddBuff(SysBuffVo buffVo, ActionDisplay actionDisplay, bool needSyn, BaseDisplay attDisplay)
        {
            if (actionDisplay is FollowDisplay)//副将不需要添加
            {
                return;
            }
            if (buffVo.id == 100004 && actionDisplay is MonsterDisplay && (actionDisplay.GetMeVoByType<MonsterVo>()).monsterId == 910000)
            {
                return;//需求指出--BUFF"耐力不足"对蚂蚱怪物不起作用
            }
            //宝石碎片只有加血效果没有回血，为了统一，这里使用回血BUFF
            if (actionDisplay is MonsterDisplay && (actionDisplay.GetMeVoByType<MonsterVo>()).monsterId == 710091)
            {
                return;
            }
            BaseRoleVo baseRoleVo = actionDisplay.GetMeVoByType<BaseRoleVo>();
            List<PBuff> list = baseRoleVo.MeBuff;
            // Only the first entry with a matching id is removed. The fresh PBuff added below
            // resets both its duration and its interval timer.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].id == buffVo.id)
                {
                    list.RemoveAt(i);
                    break;
                }
            }
            PBuff addBuff = new PBuff();
            MakePBuff(buffVo, addBuff);
            list.Add(addBuff);
            baseRoleVo.AddBuffID((uint)buffVo.id);
            // BuffControl is told whenever the target is the hero. For players or monsters it is
            // told only when needSyn is set. Monsters use the Monster type code; everyone else
            // uses Player_Other.
            if (MeVo.instance == baseRoleVo || (needSyn == true && (actionDisplay.Type == DisplayType.PLAYER || actionDisplay.Type == DisplayType.MONSTER)))
            {
                byte type = (byte)PBuffType.Player_Other;
                if (actionDisplay.Type == DisplayType.MONSTER)
                    type = (byte)PBuffType.Monster;
                Singleton<BuffControl>.Instance.AddBuff(type, baseRoleVo.Id, (uint)buffVo.id, (uint)buffVo.lvl);
            }
            //更新属性
            if (baseRoleVo != MeVo.instance)//主角不再前端计算，都以后端为准
            {
                Singleton<BuffAttr>.Instance.CalcAttr(baseRoleVo);
            }

            if (buffVo.id == BUFFID_UNBEAT)//霸体
            {
                baseRoleVo.SetUnbeatFlag();
            }
            if (buffVo.id == BUFFID_CHARM && attDisplay != null)//让位
            {
                // Records who applied the charm from attDisplay's vo Id and display type. This is
                // skipped when attDisplay is null.
                baseRoleVo.CharmTargetID = attDisplay.GetVo().Id;
                baseRoleVo.CharmTargetType = attDisplay.Type;
            }

            //宠物加BUFF，要协议通知(宠物占位消息)
            if (needSyn == true && actionDisplay.Type == DisplayType.PET)
            {
                Singleton<BuffControl>.Instance.SendPetBuff((uint)actionDisplay.GetVo().Id, (uint)buffVo.id, (uint)buffVo.lvl, attDisplay);
            }
        }

        /// <summary>
        /// Drops one buff id from a display. The MeBuff entry is removed only for the hero,
        /// monsters and pets, but the ID set is cleared for every target.
        /// </summary>
        public void RemoveBuff(uint buffID, ActionDisplay actionDisplay, bool needSyn)
        {
            BaseRoleVo baseRoleVo = actionDisplay.GetMeVoByType<BaseRoleVo>();
            List<PBuff> list = baseRoleVo.MeBuff;
            if (MeVo.instance.Id == baseRoleVo.Id || actionDisplay.Type == DisplayType.MONSTER || actionDisplay.Type == DisplayType.PET)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].id == buffID)
                    {
                        list.RemoveAt(i);
                        break;
                    }
                }
            }
            // The return value of removeBuffID gates both the BuffControl notice and the attribute
            // recalculation. When it is false, nothing further happens.
            bool result = baseRoleVo.removeBuffID(buffID);
            if (result == true)
            {
                if (MeVo.instance == baseRoleVo || (needSyn == true && actionDisplay.Type == DisplayType.MONSTER))//怪物不自发计算BUFF
                {
                    byte type = (byte)PBuffType.Player_Other;
                    if (actionDisplay.Type == DisplayType.MONSTER)
                        type = (byte)PBuffType.Monster;
                    Singleton<BuffControl>.Instance.RemoveBuff(type, baseRoleVo.Id, buffID);
                }
            }
            //更新属性
            if (result == true && baseRoleVo != MeVo.instance)//主角不再前端计算，都以后端为准
            {
                Singleton<BuffAttr>.Instance.CalcAttr(baseRoleVo);
            }
        }

        /// <summary>
        /// Removes the buffs selected by removeType, each one independently with chance rate
        /// through CheckRate. Changes are reported to BuffControl only when the target is the hero.
        /// </summary>
        public void RemoveAllBuff(ActionDisplay actionDisplay, int removeType, int rate)
        {
            BaseRoleVo baseRoleVo = actionDisplay.GetMeVoByType<BaseRoleVo>();
            bool needSyn = baseRoleVo.Id == MeVo.instance.Id;
            List<PBuff> list = baseRoleVo.MeBuff;
            // Walks backwards because RemoveBuff may remove list[i] from this same list.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                SysBuffVo buffVo = BaseDataMgr.instance.GetSysBuffVo(list[i].id, list[i].lvl);
                bool hit = false;
                if (removeType == BUFF_ALL)
                {
                    hit = CheckRate(rate);
                }
                else if (removeType == BUFF_ALL_BUFF && buffVo.is_debuff == false)
                {
                    hit = CheckRate(rate);
                }
                else if (removeType == BUFF_ALL_DEBUFF && buffVo.is_debuff == true)
                {
                    hit = CheckRate(rate);
                }
                if (hit)
                {
                    RemoveBuff(list[i].id, actionDisplay, needSyn);
                }
            }
        }

        /// <summary>
        /// Hits when the MathUtils.Random value is at most rate, so rate has to use the same scale
        /// as that value.
        /// </summary>
        private bool CheckRate(int rate)
        {
            int rr = MathUtils.Random();
            return rr <= rate;
        }

        /// <summary>
        /// If the target is sleeping, a hit removes buff 100007 from it, passing needSyn on to
        /// RemoveBuff.
        /// </summary>
        public void AwakeAfterBeAttack(ActionDisplay actionDisplay, bool needSyn)
        {
            BaseRoleVo baseRoleVo = actionDisplay.GetMeVoByType<BaseRoleVo>();
            if (baseRoleVo.isSleep())
            {   //只有主怪物双方，被击醒来清除主角；如果是玩家PK模式，玩家要发协议;
                RemoveBuff(100007, actionDisplay, needSyn);
            }
        }

    }
}
