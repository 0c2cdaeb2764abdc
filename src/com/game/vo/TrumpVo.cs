/*
 * Holds the runtime data of a combat unit tied to a master player. Assigning the server record
 * pTrump rebuilds its normal skill list, property table and fight value through TrumpLogic, and
 * static table rows are looked up lazily through BaseDataMgr. The HP setter sends change
 * notifications to the local player or to the unit itself, and passes the share of lost HP to the
 * skill controller. TrumpNormalSkillVo turns a skill table row plus a level into attribute
 * bonuses.
 */
using System.Collections.Generic;
using Assets.Scripts.com.game.consts;
using com.game.data;
using com.game.manager;
using Com.Game.Module.Trump;
using PCustomDataType;
using UnityEngine;
using com.u3d.bases.display.character;
using com.game.module.map;

namespace com.game.vo
{
    [System.Serializable]
    public class TrumpVo : BaseRoleVo
    {
        public bool isRealData = false;
        private SysTrumpVo _sysTrump;
        private PTrump _pTrump;
        private uint _talentSkill = 0;
        public PlayerVo MasterVo;
        public PlayerDisplay MasterDisplay;
        public Dictionary<int, List<TrumpSpecialEffectVo>> trumpSpecialEffects = new Dictionary<int, List<TrumpSpecialEffectVo>>();
        private List<TrumpNormalSkillVo> _normalskillList;

        public int critType = 0;
        public float critRatio = 1.0f;
        public int attackByHurt = 0;
        public int attackByHurtPer = 0;

        public int poisonHurt = 0;
        public uint addMasterMpRecover = 0;

        /// <summary>
        /// This stays null until pTrump is first assigned, because only the pTrump setter writes
        /// it.
        /// </summary>
        public Dictionary<PropertyConst, int> propertyDic
        {
            get;
            private set;
        }

        /// <summary>
        /// The cast keeps only the low 32 bits, so 0x100000005 becomes 5.
        /// </summary>
        public static uint long2int(ulong id)
        {
            return (uint)id;
        }

        public override uint CurHp
        {
            get
            {
                return base.CurHp;
            }
            set
            {
                // A write of the same value returns here, so no notification or skill check fires.
                if (value != _curHp)
                {
                    base.CurHp = value;
                    // MeVo gets the pet HP update only when the master is the local player. A null
                    // MasterVo skips both notifications.
                    if (MasterVo != null && MeVo.instance.Id == MasterVo.Id)
                    {
                        MeVo.instance.DataUpdate(MeVo.DataMyPetHpUpdate);
                    }
                    // Outside city maps, a unit owned by another player raises its own HP update
                    // instead.
                    if (AppMap.Instance.mapParser.MapVo != null && AppMap.Instance.mapParser.MapVo.type != (int)MapType.MAP_CITY && MasterVo != null && MeVo.instance.Id != MasterVo.Id)
                    {
                        DataUpdate(DATA_HP_UPDATE);
                    }
                    if (Controller != null)
                    {
                        // Lost HP is passed in parts per ten thousand: with Hp 2000 and CurHp 1500
                        // this gives 500 * 10000 / 2000 = 2500.
                        Controller.trumpSkillController.CheckAddAttackByHurt((uint)((float)(Hp - CurHp) * 10000 / (float)Hp));
                    }
                }
            }
        }

        public uint trumpId
        {
            // This reads straight from pTrump, so pTrump must be assigned before it is read.
            get { return pTrump.trumpId; }
        }

        public uint talentSkill
        {
            get { return pTrump.talentSkill; }
        }

        public uint fight
        {
            get;
            set;
        }

        /// <summary>
        /// pTrump 灵宠数据
        /// </summary>
        public PCustomDataType.PTrump pTrump
        {
            get { return _pTrump; }
            set 
            {
                // The order matters. The skill list and the property table are rebuilt from the
                // new record before the fight value is set, and both TrumpLogic calls receive this
                // object.
                _pTrump = value;
                _normalskillList = TrumpLogic.CreateTrumpNormalSkillList(_pTrump);
                propertyDic = TrumpLogic.calcTrumpAllProperty(this);
                // A positive fightPoint from the server is used as is. Zero falls back to the
                // local computation.
                fight = pTrump.fightPoint > 0 ? pTrump.fightPoint : TrumpLogic.GetFight(this);
            }
        }
        /// <summary>
        /// 灵宠普通技能列表
        /// </summary>
        public List<TrumpNormalSkillVo> normalSkillList
        {
            get { return _normalskillList; }
        }

        public SysTrumpVo SysTrump
        {
            get
            {
                // The row is cached on first read using the trumpId at that moment. A later pTrump
                // with a different trumpId keeps the old row.
                if (_sysTrump == null)
                {
                    _sysTrump = BaseDataMgr.instance.GetSysTrump(trumpId);
                }
                return _sysTrump;
            }
        }
    }

    /// <summary>
    /// 灵宠普通技能数据
    /// </summary>
    public class TrumpNormalSkillVo
    {
        /// <summary>
        /// 这个 id 是 普通技能 id
        /// </summary>
        public uint id;
        /// <summary>
        /// 是否是宠物技能成长表里的技能
        /// </summary>
        public bool isPetSkill = false;
        public bool isOpen = false;
        private uint _lv = 0;
        private SysSkillBaseVo _skillInfo;

        public SysSkillBaseVo skillInfo
        {
            get
            {
                // The row is fetched by id on first read and kept, so changing id afterwards does
                // not refresh it.
                if (_skillInfo == null)
                {
                    _skillInfo = BaseDataMgr.instance.GetSysSkillBaseVo(id);
                }
                return _skillInfo;
            }
        }
        public int attrType
        {
            get
            {
                return skillInfo.key;
            }
        }
        /// <summary>
        /// 该属性 的值 加成
        /// </summary>
        public int attrValue
        {
            get 
            {
                // Pet skills use the table value unscaled. Other skills multiply it by the stored
                // level: data_fixed 30 at level 3 gives 90.
                return isPetSkill ? valueBase : (int)( valueBase * _lv );
            }
        }
        public uint beiley
        {
            get
            {
                // Example: beiley 4 at lv 3 gives 12.
                return (uint)skillInfo.beiley * lv;
            }
        }
        public int valueBase
        {
            get { return skillInfo.data_fixed; }
        }
        public uint lv
        {
            // For pet skills the level comes from the table's skill_lvl, so the setter only
            // affects other skills.
            get { return (uint)( isPetSkill ? skillInfo.skill_lvl : _lv); }
            set { _lv = value; }
        }
    }
}
