using System.Collections.Generic;
using Assets.Scripts.com.game.consts;
using com.game.consts;
using com.game.data;
using com.game.manager;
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
    }
}
