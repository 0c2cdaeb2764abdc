using System.Collections.Generic;
using Assets.Scripts.com.game.consts;
using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.Public.UICommon;
using com.game.module.test;
using Com.Game.Module.Role;
using com.game.utils;
using com.game.vo;
using com.u3d.bases.display;
using PCustomDataType;
using UnityEngine;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The pets' rules: their normal skills, the properties those give and the fight value.
    /// </summary>
    public class TrumpLogic
    {
        /// <summary>A pet's name in the colour of its quality (1 white to 7 gold).</summary>
        public static string GetGradeDes(byte quality, string name)
        {
            int index = Mathf.Clamp(quality - 1, 0, GoodsConst.QUALITY_COLOR_FORMAT.Length - 1);
            return string.Format(GoodsConst.QUALITY_COLOR_FORMAT[index], name);
        }

        /// <summary>
        /// The pet's normal skills, one per slot of its SysTrumpVo.normal_skill. A slot's level is
        /// that of pTrump.skills for the slot (1-based); a skill with a level is open.
        /// </summary>
        public static List<TrumpNormalSkillVo> CreateTrumpNormalSkillList(PTrump pTrump)
        {
            List<TrumpNormalSkillVo> list = new List<TrumpNormalSkillVo>();
            SysTrumpVo sysTrump = BaseDataMgr.instance.GetSysTrump(pTrump.trumpId);
            if (sysTrump == null)
            {
                return list;
            }
            int[] skillIds = StringUtils.GetStringToInt(sysTrump.normal_skill);
            for (int i = 0; i < skillIds.Length; i++)
            {
                TrumpNormalSkillVo skill = new TrumpNormalSkillVo();
                skill.id = (uint)skillIds[i];
                foreach (PPetSkill learned in pTrump.skills)
                {
                    if (learned.id == i + 1)
                    {
                        skill.lv = learned.lvl;
                    }
                }
                skill.isOpen = skill.lv > 0;
                list.Add(skill);
            }
            return list;
        }

        /// <summary>What the pet's open normal skills add, by property: each adds its attrValue to its attrType.</summary>
        public static Dictionary<PropertyConst, int> calcTrumpAllProperty(TrumpVo trumpVo)
        {
            Dictionary<PropertyConst, int> properties = new Dictionary<PropertyConst, int>();
            foreach (TrumpNormalSkillVo skill in trumpVo.normalSkillList)
            {
                if (!skill.isOpen || skill.skillInfo == null)
                {
                    continue;
                }
                PropertyConst type = (PropertyConst)skill.attrType;
                int value;
                properties.TryGetValue(type, out value);
                properties[type] = value + skill.attrValue;
            }
            return properties;
        }

        /// <summary>
        /// The fight value of the pet's properties: attack + defence + hp / 10 + 0.63 per hit, dodge
        /// and flex + 0.5 per crit, rounded. For example att 100 and hp 500 give 150.
        /// </summary>
        public static uint GetFight(TrumpVo trumpVo)
        {
            Dictionary<PropertyConst, int> p = trumpVo.propertyDic;
            float fight = Get(p, PropertyConst.att) + Get(p, PropertyConst.def) + 0.1f * Get(p, PropertyConst.hp)
                + 0.63f * (Get(p, PropertyConst.hit) + Get(p, PropertyConst.dodge) + Get(p, PropertyConst.flex))
                + 0.5f * Get(p, PropertyConst.crit);
            return (uint)Mathf.Max(0, Mathf.RoundToInt(fight));
        }

        /// <summary>
        /// The pet that pTrump describes: its id, name and level, and as stats the properties of
        /// its open normal skills.
        /// </summary>
        public static TrumpVo CreateTrumpVo(PTrump pTrump)
        {
            TrumpVo vo = new TrumpVo();
            vo.Id = pTrump.id;
            vo.Type = DisplayType.PET;
            vo.pTrump = pTrump;
            vo.Name = vo.SysTrump == null ? "" : vo.SysTrump.name;
            vo.Level = pTrump.level;
            foreach (KeyValuePair<PropertyConst, int> property in vo.propertyDic)
            {
                VoUtils.SetAttrValueById(vo, (int)property.Key, (uint)Mathf.Max(0, property.Value));
            }
            return vo;
        }

        /// <summary>A level 1 pet of config id trumpId, as a screen shows a pet the player may get.</summary>
        public static TrumpVo CreateTrumpVo(uint trumpId)
        {
            PTrump pTrump = new PTrump();
            pTrump.trumpId = trumpId;
            pTrump.level = 1;
            return CreateTrumpVo(pTrump);
        }

        private static int Get(Dictionary<PropertyConst, int> properties, PropertyConst type)
        {
            int value;
            return properties != null && properties.TryGetValue(type, out value) ? value : 0;
        }

        /// <summary>
        /// The pet that fights of a battle list (38.13): the list's companion (SysTrump.control),
        /// with hp as its current HP when setHp (at most its full HP), else full; a dead one has none.
        /// mapId is the map the list was sent for. Null when the list holds no companion. Its open
        /// normal skills' special effects (SysSkillBaseVo spcID) go into its trumpSpecialEffects.
        /// </summary>
        public static TrumpVo GeneralActiveTrumpVo(List<PTrump> trumpList, uint hp, bool setHp, bool isDead, uint mapId = 0)
        {
            foreach (PTrump pTrump in trumpList)
            {
                SysTrumpVo sysTrump = BaseDataMgr.instance.GetSysTrump(pTrump.trumpId);
                if (sysTrump != null && sysTrump.control)
                {
                    TrumpVo vo = CreateTrumpVo(pTrump);
                    vo.CurHp = isDead ? 0 : (setHp ? System.Math.Min(hp, vo.Hp) : vo.Hp);
                    AddSpecialEffects(vo);
                    return vo;
                }
            }
            return null;
        }

        /// <summary>
        /// The special effect of each open normal skill that has one, by its spcID: the skill's
        /// spcArg holds intArg1, intArg2, intArg3 and rate in that order, its name is the effect's
        /// strArg.
        /// </summary>
        private static void AddSpecialEffects(TrumpVo vo)
        {
            foreach (TrumpNormalSkillVo skill in vo.normalSkillList)
            {
                if (!skill.isOpen || skill.skillInfo == null || skill.skillInfo.spcID == 0)
                {
                    continue;
                }
                int[] args = new int[4];
                int[] spcArg = StringUtils.GetArrayStringToInt(skill.skillInfo.spcArg);
                System.Array.Copy(spcArg, args, Mathf.Min(spcArg.Length, args.Length));
                TrumpSpecialEffectVo effect = new TrumpSpecialEffectVo();
                effect.intArg1 = args[0];
                effect.intArg2 = args[1];
                effect.intArg3 = args[2];
                effect.rate = args[3];
                effect.strArg = skill.skillInfo.name;
                if (!vo.trumpSpecialEffects.ContainsKey(skill.skillInfo.spcID))
                {
                    vo.trumpSpecialEffects[skill.skillInfo.spcID] = new List<TrumpSpecialEffectVo>();
                }
                vo.trumpSpecialEffects[skill.skillInfo.spcID].Add(effect);
            }
        }

        /// <summary>The frame of a pet of that quality (1 white .. 7 dark gold), as an item of that colour has.</summary>
        public static string GetTrumpColorBorder(byte quality)
        {
            return UIUtils.getItemFrameNameByColor(quality);
        }

        /// <summary>The most stars a pet may have.</summary>
        public const int MaxStar = 7;
        /// <summary>The highest quality (7 dark gold).</summary>
        public const int MaxQuality = 7;

        /// <summary>The exp that fills pet level level (SysTrumpGropUp), 0 past the last level.</summary>
        public static int GetMaxExp(int level)
        {
            SysTrumpGropUp row = BaseDataMgr.instance.GetDataById<SysTrumpGropUp>((uint)level);
            return row == null ? 0 : row.exp;
        }

        /// <summary>The exp items that feed pets (goods of type 5, subtype 1; their value is their exp).</summary>
        public static List<SysItemVo> SysTrumpExpGoods
        {
            get
            {
                List<SysItemVo> list = new List<SysItemVo>();
                foreach (object row in BaseDataMgr.instance.GetDicByType<SysItemVo>().Values)
                {
                    SysItemVo vo = (SysItemVo)row;
                    if (vo.type == 5 && vo.subtype == 1)
                    {
                        list.Add(vo);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// The soul stones that a pet of config id trumpId with star stars needs: for its next star
        /// when next, else for the one it has (SysTrumpStar, the same for every pet); 0 for none.
        /// </summary>
        public static int GetNeedStone(int trumpId, int star, bool next)
        {
            SysTrumpStar row = BaseDataMgr.instance.GetDataById<SysTrumpStar>((uint)(next ? star + 1 : star));
            return row == null ? 0 : row.stone;
        }

        /// <summary>True when the pet may gain a star: below MaxStar, with its soul stones in the bag.</summary>
        public static bool CanEvolve(PTrump pTrump)
        {
            SysTrumpVo sysTrump = BaseDataMgr.instance.GetSysTrump(pTrump.trumpId);
            return pTrump.star < MaxStar && sysTrump != null
                && Singleton<GoodsMode>.Instance.getGoodsCountInBag((uint)sysTrump.soul_id) >= GetNeedStone(sysTrump.id, pTrump.star, true);
        }

        /// <summary>True when the pet may rise a quality: below MaxQuality, wearing all five items.</summary>
        public static bool CanUpgrade(PTrump pTrump)
        {
            if (pTrump.quality >= MaxQuality)
            {
                return false;
            }
            for (int pos = 1; pos <= 5; pos++)
            {
                if (CheckEquip(pTrump, pos) != (int)EquipState.WEARED)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The goods id that slot pos (1 to 5) of the pet takes at its quality, 0 for none.</summary>
        public static int GetNeedEquip(PTrump pTrump, int pos)
        {
            SysTrumpQuality row = BaseDataMgr.instance.GetDataById<SysTrumpQuality>(pTrump.quality);
            int[] equips = row == null ? new int[0] : StringUtils.GetStringToInt(row.equips);
            return pos >= 1 && pos <= equips.Length ? equips[pos - 1] : 0;
        }

        /// <summary>The EquipState of slot pos (1 to 5) of the pet, as an int.</summary>
        public static int CheckEquip(PTrump pTrump, int pos)
        {
            if (pTrump.embedItems.Exists(item => item.key == pos && item.val > 0))
            {
                return (int)EquipState.WEARED;
            }
            int needEquip = GetNeedEquip(pTrump, pos);
            SysItemVo item = BaseDataMgr.instance.getGoodsVo((uint)needEquip);
            if (item == null)
            {
                return (int)EquipState.FORVER_LOCK;
            }
            GoodsMode bag = Singleton<GoodsMode>.Instance;
            if (bag.getGoodsCountInBag((uint)needEquip) > 0)
            {
                return item.lvl > pTrump.level ? (int)EquipState.TIME_LOCK : (int)EquipState.PICFREEEQUIP;
            }
            int[] formula = StringUtils.GetStringToInt(item.formula);
            if (formula.Length >= 2 && bag.getGoodsCountInBag((uint)formula[0]) >= formula[1])
            {
                return (int)EquipState.WEAR_TEMP;
            }
            return (int)EquipState.PICNOTENOUGH;
        }
    }
}
