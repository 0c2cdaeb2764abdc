/*
 * Holds a role's combat state: attribute values, buff ids, status bits and hit-point bookkeeping.
 * Most attributes are stored three times, as a plain field and as two copies derived from two
 * process-wide random keys. Every setter rewrites all three. Every getter recomputes the copies
 * and, on a mismatch, shows a message, schedules the application to quit and returns a fallback
 * value. SetAttributeValue, GetAttributeValue and setAttrByPBaseAttr route values through those
 * same setters. Buff ids and the StateFlag bit field drive the attached ActionControler, switching
 * buff effects on or off, updating hiding and stopping walking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.game.module.fight.vo;
using com.game.module.test;
using com.u3d.bases.display.vo;
using com.game.module.effect;
using com.u3d.bases.display;
using com.u3d.bases.display.controler;
using PCustomDataType;
using com.game.module.map;
using com.u3d.bases.controller;

using com.game.module.fight.data;
using com.game.Public.Message;
using com.game.manager;

namespace com.game.vo
{
    /// <summary>
    /// Id and Type, read by IsNoMove and removeBuffID, are not declared here and come from the base
    /// class chain.
    /// </summary>
    public class BaseRoleVo : DisplayVo
    {
        public float damage_per = 1.0f;//伤害比率

        public CacheDamageVo CacheDamageVo { get; set; }

        /// <summary>
        /// Handlers receive exactly the int passed to DataUpdate, for example DATA_HP_UPDATE (1) or
        /// the default 0.
        /// </summary>
        public delegate void MeMonsterDataUpateHandler(int code);

        /// <summary>
        /// Raised only through DataUpdate, and nothing in this class calls DataUpdate, so whoever
        /// owns the role decides when listeners are told.
        /// </summary>
        public event MeMonsterDataUpateHandler DataUpdatedHandler;
        /// <summary>
        /// Both keys are drawn once, when the type is initialized, and all instances share them, so
        /// encoded copies match only within one run. Random.Range with int bounds excludes the
        /// upper bound, giving 1 to 99999 here and 101 to 998 for RandomNumber2.
        /// </summary>
        public static uint RandomNumber1 = (uint)UnityEngine.Random.Range(1, 100000);
        public static uint RandomNumber2 = (uint)UnityEngine.Random.Range(101, 999);
        /// <summary>
        /// Value 1, a code callers can pass to DataUpdate; it is handed to every handler unchanged.
        /// </summary>
        public static readonly int DATA_HP_UPDATE = 1;

        public uint mapId;

        public float attackTime;

        public float attackDistance;

        public bool isDie = false;

        public uint lastHp = 0;

        private bool _isVertigo = false;
        private bool _isSilent = false;

        /// <summary>
        /// Bit field read by IsNoMove (bit 0), isNoUseSkill (bit 1), isSleep (bit 2), isHide (bit
        /// 3), isNoBeAttack (bit 4) and IsCharm (bit 5).
        /// </summary>
        private uint stateFlag = 0;

        public uint StateFlag
        {
            get { return stateFlag; }
            // Assigning through the property runs CheckFlagLimit after the store, so hiding and
            // walk stopping react to the new bits. SetUnbeatFlag writes the field directly and
            // skips that step.
            set
            {
                stateFlag = value;
                CheckFlagLimit();
            }
        }

        public float MoveRatio = 1.0f;

        /// <summary>
        /// _curMp and _level start non-zero, so their copies must be computed from the random keys
        /// here or their first read would fail. Fields whose plain value starts at 0 pass CheckUint
        /// without this because of its zero rule.
        /// </summary>
        public BaseRoleVo()
        {
            EncodeUint(out _curMpEn1, out _curMpEn2, _curMp);
            Encodeint(out _levelEn1, out _levelEn2, _level);
        }
        //buffer
        private List<uint> buffer = new List<uint>();
        private static vp_Timer.Callback abk;
        public List<uint> InitBuffList;

        public List<PCustomDataType.PBuff> MeBuff = new List<PCustomDataType.PBuff>();//保存当前有哪些BUFF加身
        /// <summary>
        /// Every buff and flag path in this class checks Controller for null first. When it is
        /// null, buff effects and walk stops are silently skipped.
        /// </summary>
        public virtual ActionControler Controller { get; set; }

        public List<uint> Buffer
        {
            get { return buffer; }
            // Swaps in the new list, then hands the previous one to SetBuffStatus so only the
            // differences toggle effects. Example: old [1, 2] and new [2, 3] turn effect 3 on,
            // turn effect 1 off and leave 2 alone. The new list must not be null while a
            // Controller is attached, because SetBuffStatus walks it.
            set 
            {
                List<uint> old = buffer;
                buffer = value;
                SetBuffStatus(old);
            }
        }

        public uint stiffOpp=6000;

        public void DataUpdate(int code = 0)
        {
            // Copying the event to a local first means an unsubscribe between the null check and
            // the calls cannot leave a null delegate. Handlers then run in subscription order with
            // the same code, and an exception in one stops the rest.
            MeMonsterDataUpateHandler handler = DataUpdatedHandler;
            if (handler != null)
            {
                Delegate[] delArray = handler.GetInvocationList();

                foreach (MeMonsterDataUpateHandler tmp in delArray)
                {
                    tmp(code);
                }
            }
        }

        private uint _curMp = 12;
        /// <summary>
        /// These starting numbers are replaced in the constructor by EncodeUint of _curMp.
        /// </summary>
        private uint _curMpEn1 = 12;
        private uint _curMpEn2 = 87;

        protected uint _curHpEn2 = 6587;

        private int _levelEn1 = 1324;
        private int _levelEn2 = 568;
        private int _level = 1;

        private uint _strEn2 = 53;
        private uint _agiEn2 = 2345;
        private uint _phyEn2 = 345342;
        private uint _witEn2 = 23452;

        /// <summary>
        /// While a plain value is still 0, its starting copies are never compared, since CheckUint
        /// accepts any copies for a plain 0; the first setter call replaces them.
        /// </summary>
        private uint _hpEn1 = 19;
        private uint _hpEn2 = 8772;
        private uint _hp = 0;

        private uint _mpEn1 = 186;
        private uint _mpEn2 = 6234;
        private uint _mp = 0;
        /// <summary>
        /// 当前血量
        /// </summary>
        protected uint _curHpEn1 = 11;
        protected uint _curHp;

        public virtual uint CurHp
        {
            // Returns the plain value only when both copies still match it. Otherwise HandleCheat
            // starts the quit sequence and 1 is returned. A plain value of 0 always passes.
            get
            {
                if (CheckUint(_curHpEn1, _curHpEn2, _curHp))
                {
                    return _curHp;
                }
                HandleCheat();
                return 1;
            }
            set
            {
                // The plain field is written first because EncodeUint derives both copies from it.
                // Swapping the two lines would store copies of the old value, and the next read
                // would fail the check.
                _curHp = value;

                EncodeUint(out _curHpEn1, out _curHpEn2, _curHp);
            }
        }
        /// <summary>
        /// 当前魔法
        /// </summary>
        public virtual uint CurMp
        {
            get
            {
                if (CheckUint(_curMpEn1, _curMpEn2, _curMp))
                {
                    return _curMp;
                }
                HandleCheat();
                return 1;

            }
            set
            {
                _curMp = value;

                EncodeUint(out _curMpEn1, out _curMpEn2, _curMp);
            }
        }
        /// <summary>
        /// 等级
        /// </summary>
        public int Level
        {
            // Uses the signed pair CheckInt and Encodeint, so a negative level is encoded and
            // checked with the same formula in int arithmetic.
            get
            {
                if (CheckInt(_levelEn1, _levelEn2, _level))
                {
                    return _level;
                }
                HandleCheat();
                return 1;
            }
            set
            {
                _level = value;

                Encodeint(out _levelEn1, out _levelEn2, _level);
            }
        }
        /// <summary>
        /// 血量上限
        /// </summary>
        public uint Hp
        {
            get
            {
                if (CheckUint(_hpEn1, _hpEn2, _hp))
                {
                    return _hp;
                }
                HandleCheat();
                return 1;
            }
            set
            {
                _hp = value;

                EncodeUint(out _hpEn1, out _hpEn2, _hp);
            }
        }
        /// <summary>
        /// 魔法上限
        /// </summary>
        public uint Mp
        {
            get
            {
                if (CheckUint(_mpEn1, _mpEn2, _mp))
                {
                    return _mp;
                }
                HandleCheat();
                return 1;
            }
            set
            {
                _mp = value;

                EncodeUint(out _mpEn1, out _mpEn2, _mp);
            }
        }

        /// <summary>
        /// Each encoded attribute from here on follows the CurHp pattern: a plain field, two copies
        /// with their own starting numbers, a checking getter, and a setter that writes the plain
        /// value and then encodes.
        /// </summary>
        private uint _att = 0;

        private uint _attEn1 = 345;
        private uint _attEn2 = 234;
        /// <summary>
        /// 物理强度
        /// </summary>
        public uint Att
        {
            get
            {
                if (CheckUint(_attEn1, _attEn2, _att))
                {
                    return _att;
                }
                HandleCheat();
                return 1;
            }
            set
            {
                _att = value;
                EncodeUint(out _attEn1, out _attEn2, _att);
            }
        }

        private uint _def = 0;

        private uint _defEn1 = 34;
        private uint _defEn2 = 3425123;
        /// <summary>
        /// 物理防御
        /// </summary>
        public uint Def
        {
            get
            {
                if (CheckUint(_defEn1, _defEn2, _def))
                {
                    return _def;
                }
                HandleCheat();
                return 1;
            }
            set
            {
                _def = value;
                EncodeUint(out _defEn1, out _defEn2, _def);
            }
        }

        private uint _hit = 0;

        private uint _hitEn1 = 2;
        private uint _hitEn2 = 7343;
        /// <summary>
        /// 命中
        /// </summary>
        public uint Hit
        {
            get
            {
                if (CheckUint(_hitEn1, _hitEn2, _hit))
                {
                    return _hit;
                }
                HandleCheat();
                return 1;
            }
            set
            {
                _hit = value;
                EncodeUint(out _hitEn1, out _hitEn2, _hit);
            }
        }

        private int _dodge = 0;

        private int _dodgeEn1 = 324;
        private int _dodgeEn2 = 3214;
        /// <summary>
        /// 闪避
        /// </summary>
        public int Dodge
        {
            get
            {
                if (CheckInt(_dodgeEn1, _dodgeEn2, _dodge))
                {
                    return _dodge;
                }
                HandleCheat();
                return 1;
            }
            set
            {
                _dodge = value;
                Encodeint(out _dodgeEn1, out _dodgeEn2, _dodge);
            }
        }

        private uint _crit = 0;

        private uint _critEn1 = 223;
        private uint _critEn2 = 342567;
        /// <summary>
        /// 暴击
        /// </summary>
        public uint Crit
        {
            get
            {
                if (CheckUint(_critEn1, _critEn2, _crit))
                {
                    return _crit;
                }
                HandleCheat();
                return 1;
            }
            set
            {
                _crit = value;
                EncodeUint(out _critEn1, out _critEn2, _crit);
            }
        }

        private uint _flex = 0;

        private uint _flexEn1 = 64;
        private uint _flexEn2 = 4345;
        /// <summary>
        /// 韧性
        /// </summary>
        public uint Flex
        {
            // From Flex onward, a failed check yields 0 instead of 1, and HandleCheat is still
            // triggered.
            get
            {
                if (CheckUint(_flexEn1, _flexEn2, _flex))
                {
                    return _flex;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _flex = value;
                EncodeUint(out _flexEn1, out _flexEn2, _flex);
            }
        }

        private uint _hurtRe = 0;

        private uint _hurtReEn1 = 2134;
        private uint _hurtReEn2 = 43425;
        /// <summary>
        /// 物理减免
        /// </summary>
        public uint HurtRe
        {
            get
            {
                if (CheckUint(_hurtReEn1, _hurtReEn2, _hurtRe))
                {
                    return _hurtRe;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _hurtRe = value;
                EncodeUint(out _hurtReEn1, out _hurtReEn2, _hurtRe);
            }
        }

        private uint _defRe = 0;

        private uint _defReEn1 = 3241;
        private uint _defReEn2 = 234;
        /// <summary>
        /// 物理反击
        /// </summary>
        public uint DefRe
        {
            get
            {
                if (CheckUint(_defReEn1, _defReEn2, _defRe))
                {
                    return _defRe;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _defRe = value;
                EncodeUint(out _defReEn1, out _defReEn2, _defRe);
            }
        }

        private uint _hurt = 0;

        private uint _hurtEn1 = 76856;
        private uint _hurtEn2 = 6745;
        /// <summary>
        /// 增伤害
        /// </summary>
        public uint Hurt
        {
            get
            {
                if (CheckUint(_hurtEn1, _hurtEn2, _hurt))
                {
                    return _hurt;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _hurt = value;
                EncodeUint(out _hurtEn1, out _hurtEn2, _hurt);
            }
        }

        private uint _attFire = 0;

        private uint _attFireEn1 = 454;
        private uint _attFireEn2 = 3456145;
        /// <summary>
        /// 攻击属性 火
        /// </summary>
        public uint AttFire
        {
            get
            {
                if (CheckUint(_attFireEn1, _attFireEn2, _attFire))
                {
                    return _attFire;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _attFire = value;
                EncodeUint(out _attFireEn1, out _attFireEn2, _attFire);
            }
        }

        private uint _attGold = 0;

        private uint _attGoldEn1 = 88;
        private uint _attGoldEn2 = 762345;
        /// <summary>
        /// 攻击属性 金
        /// </summary>
        public uint AttGold
        {
            get
            {
                if (CheckUint(_attGoldEn1, _attGoldEn2, _attGold))
                {
                    return _attGold;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _attGold = value;
                EncodeUint(out _attGoldEn1, out _attGoldEn2, _attGold);
            }
        }

        private uint _attWood = 0;

        private uint _attWoodEn1 = 9834;
        private uint _attWoodEn2 = 3451;
        /// <summary>
        /// 攻击属性 木
        /// </summary>
        public uint AttWood
        {
            get
            {
                if (CheckUint(_attWoodEn1, _attWoodEn2, _attWood))
                {
                    return _attWood;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _attWood = value;
                EncodeUint(out _attWoodEn1, out _attWoodEn2, _attWood);
            }
        }

        private uint _attWater = 0;

        private uint _attWaterEn1 = 4561;
        private uint _attWaterEn2 = 6342;
        /// <summary>
        /// 攻击属性 水
        /// </summary>
        public uint AttWater
        {
            get
            {
                if (CheckUint(_attWaterEn1, _attWaterEn2, _attWater))
                {
                    return _attWater;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _attWater = value;
                EncodeUint(out _attWaterEn1, out _attWaterEn2, _attWater);
            }
        }

        private uint _attEarth = 0;

        private uint _attEarthEn1 = 1234;
        private uint _attEarthEn2 = 3452;
        /// <summary>
        /// 攻击属性 土
        /// </summary>
        public uint AttEarth
        {
            get
            {
                if (CheckUint(_attEarthEn1, _attEarthEn2, _attEarth))
                {
                    return _attEarth;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _attEarth = value;
                EncodeUint(out _attEarthEn1, out _attEarthEn2, _attEarth);
            }
        }

        private uint _defFire = 0;

        private uint _defFireEn1 = 631;
        private uint _defFireEn2 = 345762;
        /// <summary>
        /// 防御属性 火
        /// </summary>
        public uint DefFire
        {
            get
            {
                if (CheckUint(_defFireEn1, _defFireEn2, _defFire))
                {
                    return _defFire;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _defFire = value;
                EncodeUint(out _defFireEn1, out _defFireEn2, _defFire);
            }
        }

        private uint _defGold = 0;

        private uint _defGoldEn1 = 64;
        private uint _defGoldEn2 = 22345;
        /// <summary>
        /// 防御属性 金
        /// </summary>
        public uint DefGold
        {
            get
            {
                if (CheckUint(_defGoldEn1, _defGoldEn2, _defGold))
                {
                    return _defGold;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _defGold = value;
                EncodeUint(out _defGoldEn1, out _defGoldEn2, _defGold);
            }
        }

        private uint _defWood = 0;

        private uint _defWoodEn1 = 7652;
        private uint _defWoodEn2 = 22345;
        /// <summary>
        /// 防御属性 木
        /// </summary>
        public uint DefWood
        {
            get
            {
                if (CheckUint(_defWoodEn1, _defWoodEn2, _defWood))
                {
                    return _defWood;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _defWood = value;
                EncodeUint(out _defWoodEn1, out _defWoodEn2, _defWood);
            }
        }

        private uint _defWater = 0;

        private uint _defWaterEn1 = 2345;
        private uint _defWaterEn2 = 234562;
        /// <summary>
        /// 防御属性 水
        /// </summary>
        public uint DefWater
        {
            get
            {
                if (CheckUint(_defWaterEn1, _defWaterEn2, _defWater))
                {
                    return _defWater;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _defWater = value;
                EncodeUint(out _defWaterEn1, out _defWaterEn2, _defWater);
            }
        }

        private uint _defEarth = 0;

        private uint _defEarthEn1 = 6324;
        private uint _defEarthEn2 = 22;
        /// <summary>
        /// 防御属性 土
        /// </summary>

        public uint DefEarth
        {
            get
            {
                if (CheckUint(_defEarthEn1, _defEarthEn2, _defEarth))
                {
                    return _defEarth;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _defEarth = value;
                EncodeUint(out _defEarthEn1, out _defEarthEn2, _defEarth);
            }
        }

        private uint _speed = 0;

        private uint _speedEn1 = 2345;
        private uint _speedEn2 = 26673;
        /// <summary>
        /// 移动速度
        /// </summary>
        public uint Speed
        {
            get
            {
                if (CheckUint(_speedEn1, _speedEn2, _speed))
                {
                    return _speed;
                }
                HandleCheat();
                return 1;
            }
            set
            {
                _speed = value;
                EncodeUint(out _speedEn1, out _speedEn2, _speed);
            }
        }

        private uint _attSpeed = 0;

        private uint _attSpeedEn1 = 745;
        private uint _attSpeedEn2 = 7433;
        /// <summary>
        /// 攻击速度
        /// </summary>
        public uint AttSpeed
        {
            get
            {
                if (CheckUint(_attSpeedEn1, _attSpeedEn2, _attSpeed))
                {
                    return _attSpeed;
                }
                HandleCheat();
                return 1;
            }
            set
            {
                _attSpeed = value;
                EncodeUint(out _attSpeedEn1, out _attSpeedEn2, _attSpeed);
            }
        }

        private uint _hurtRatioGold = 0;

        private uint _hurtRatioGoldEn1 = 743;
        private uint _hurtRatioGoldEn2 = 25;
        /// <summary>
        /// 伤害比率 金
        /// </summary>
        public uint HurtRatioGold
        {
            get
            {
                if (CheckUint(_hurtRatioGoldEn1, _hurtRatioGoldEn2, _hurtRatioGold))
                {
                    return _hurtRatioGold;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _hurtRatioGold = value;
                EncodeUint(out _hurtRatioGoldEn1, out _hurtRatioGoldEn2, _hurtRatioGold);
            }
        }

        private uint _hurtRatioWood = 0;

        private uint _hurtRatioWoodEn1 = 334;
        private uint _hurtRatioWoodEn2 = 874;
        /// <summary>
        /// 伤害比率 木
        /// </summary>
        public uint HurtRatioWood
        {
            get
            {
                if (CheckUint(_hurtRatioWoodEn1, _hurtRatioWoodEn2, _hurtRatioWood))
                {
                    return _hurtRatioWood;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _hurtRatioWood = value;
                EncodeUint(out _hurtRatioWoodEn1, out _hurtRatioWoodEn2, _hurtRatioWood);
            }
        }

        private uint _hurtRatioWater = 0;

        private uint _hurtRatioWaterEn1 = 645;
        private uint _hurtRatioWaterEn2 = 1123;
        /// <summary>
        /// 伤害比率 水
        /// </summary>
        public uint HurtRatioWater
        {
            get
            {
                if (CheckUint(_hurtRatioWaterEn1, _hurtRatioWaterEn2, _hurtRatioWater))
                {
                    return _hurtRatioWater;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _hurtRatioWater = value;
                EncodeUint(out _hurtRatioWaterEn1, out _hurtRatioWaterEn2, _hurtRatioWater);
            }
        }

        private uint _hurtRatioFire = 0;

        private uint _hurtRatioFireEn1 = 345;
        private uint _hurtRatioFireEn2 = 3257;
        /// <summary>
        /// 伤害比率 火
        /// </summary>
        public uint HurtRatioFire
        {
            get
            {
                if (CheckUint(_hurtRatioFireEn1, _hurtRatioFireEn2, _hurtRatioFire))
                {
                    return _hurtRatioFire;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _hurtRatioFire = value;
                EncodeUint(out _hurtRatioFireEn1, out _hurtRatioFireEn2, _hurtRatioFire);
            }
        }

        private uint _hurtRatioEarth = 0;

        private uint _hurtRatioEarthEn1 = 456;
        private uint _hurtRatioEarthEn2 = 42;
        /// <summary>
        /// 伤害比率 土
        /// </summary>
        public uint HurtRatioEarth
        {
            get
            {
                if (CheckUint(_hurtRatioEarthEn1, _hurtRatioEarthEn2, _hurtRatioEarth))
                {
                    return _hurtRatioEarth;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _hurtRatioEarth = value;
                EncodeUint(out _hurtRatioEarthEn1, out _hurtRatioEarthEn2, _hurtRatioEarth);
            }
        }

        /// <summary>
        /// FightPoint and the five HurtRatio values have no case in SetAttributeValue or
        /// GetAttributeValue. They are written only through their setters or setAttrByPBaseAttr.
        /// </summary>
        private uint _fightPoint = 0;

        private uint _fightPointEn1 = 664;
        private uint _fightPointEn2 = 222415;
        /// <summary>
        /// 战斗力
        /// </summary>
        public uint FightPoint
        {
            get
            {
                if (CheckUint(_fightPointEn1, _fightPointEn2, _fightPoint))
                {
                    return _fightPoint;
                }
                HandleCheat();
                return 0;
            }
            set
            {
                _fightPoint = value;
                EncodeUint(out _fightPointEn1, out _fightPointEn2, _fightPoint);
            }
        }
        public bool NeedKeep;

        public ulong CharmTargetID;
        public int CharmTargetType;

        //干扰测试
        private int _interferenceNumber1;
        private int _interferenceNumber2;
        private int _interferenceNumber3;


        //加密UINT
        private void EncodeUint(out uint encodeValue1,out uint encodeValue2, uint originalValue)
        {
            // Mixes the value with both keys in two different ways. Copy 1 adds RandomNumber2,
            // shifts left by 4 and adds RandomNumber1; copy 2 adds RandomNumber1, shifts left by 2
            // and adds RandomNumber2. Example with RandomNumber1 = 500, RandomNumber2 = 200 and
            // value 10: copy 1 = (210 << 4) + 500 = 3860, copy 2 = (510 << 2) + 200 = 2240. Bits
            // shifted past 32 are dropped, and this happens identically on every call.
            encodeValue1 = ((originalValue + RandomNumber2) << 4) + RandomNumber1;
            encodeValue2 = ((originalValue + RandomNumber1) << 2) + RandomNumber2;

            _interferenceNumber1 = (int)encodeValue1 - UnityEngine.Random.Range(-99, 99);
            _interferenceNumber2 = (int)encodeValue2 - UnityEngine.Random.Range(-99, 99);
            _interferenceNumber3 = (int)encodeValue1 - UnityEngine.Random.Range(-99, 99);
        }
        //验证UINT
        private bool CheckUint(uint encodeValue1, uint encodeValue2, uint originalValue)
        {
            // Recomputes both copies from the plain value and compares them. Because && binds
            // tighter than ||, the result is (both copies match) or (plain value is 0). A plain
            // value of 0 therefore passes whatever the copies hold.
            return encodeValue1 == ((originalValue + RandomNumber2) << 4) + RandomNumber1 &&
            encodeValue2 == ((originalValue + RandomNumber1) << 2) + RandomNumber2 ||
                originalValue == 0;
        }

        //加密int
        private void Encodeint(out int encodeValue1,out int encodeValue2, int originalValue)
        {
            // Same formula as EncodeUint but in int, with both keys cast to int. The keys are
            // below 100000, so the casts keep their values, and negative inputs encode
            // consistently under two's complement shift and addition.
            encodeValue1 = ((originalValue + (int)RandomNumber2) << 4) + (int)RandomNumber1;
            encodeValue2 = ((originalValue + (int)RandomNumber1) << 2) + (int)RandomNumber2;
        }
        //验证int
        private bool CheckInt(int encodeValue1, int encodeValue2, int originalValue)
        {
            // Signed counterpart of CheckUint with the same precedence, so a plain 0 always
            // passes.
            return encodeValue1 == ((originalValue + (int)RandomNumber2) << 4) + (int)RandomNumber1 &&
            encodeValue2 == ((originalValue + (int)RandomNumber1) << 2) + (int)RandomNumber2 || 
                originalValue == 0;
        }


        /// <summary>
        /// Routes a value by PlayerBattleAttribute code to its encoding setter; a code with no case
        /// is ignored. Every target except Dodge is uint, so a negative value wraps, for example -1
        /// becomes 4294967295.
        /// </summary>
        public void SetAttributeValue(int type, int value)
        {

            switch (type)
            {
                case PlayerBattleAttribute.CURHP://当前血量
                    CurHp = (uint)value;
                    break;

                case PlayerBattleAttribute.MAX_HP://血量上限
                    Hp = (uint)value;
                    break;

                case PlayerBattleAttribute.CURMP://当前魔法
                    CurMp = (uint)value;
                    break;

                case PlayerBattleAttribute.MAX_MP://魔法上线
                    Mp = (uint)value;
                    break;

                case PlayerBattleAttribute.ATTACK://攻击力
                    Att = (uint)value;
                    break;

                case PlayerBattleAttribute.DEFENCE://防御力
                    Def = (uint)value;
                    break;

                case PlayerBattleAttribute.HIT://命中
                    Hit = (uint)value;
                    break;

                case PlayerBattleAttribute.DODGE://躲闪
                    Dodge = value;
                    break;

                case PlayerBattleAttribute.Crit://暴击
                    Crit = (uint)value;
                    break;

                case PlayerBattleAttribute.FLEX://韧性
                    Flex = (uint)value;
                    break;

                case PlayerBattleAttribute.HURT_RE://物理减免
                    HurtRe = (uint)value;
                    break;

                case PlayerBattleAttribute.DEF_RE://物理反击
                    DefRe = (uint)value;
                    break;

                case PlayerBattleAttribute.HURT://增伤害
                    Hurt = (uint)value;
                    break;

                case PlayerBattleAttribute.ATT_FIRE://攻击属性 火
                    AttFire = (uint)value;
                    break;

                case PlayerBattleAttribute.ATT_GOLD://攻击属性 金
                    AttGold = (uint)value;
                    break;

                case PlayerBattleAttribute.ATT_WOOD://攻击属性  木
                    AttWood = (uint)value;
                    break;

                case PlayerBattleAttribute.ATT_WATER://攻击属性 水
                    AttWater = (uint)value;
                    break;

                case PlayerBattleAttribute.ATT_EARTH://攻击属性 土
                    AttEarth = (uint)value;
                    break;

                case PlayerBattleAttribute.DEF_FIRE://防御属性 火
                    DefFire = (uint)value;
                    break;

                case PlayerBattleAttribute.DEF_GOLD://防御属性 金
                    DefGold = (uint)value;
                    break;

                case PlayerBattleAttribute.DEF_WOOD://防御属性 木
                    DefWood = (uint)value;
                    break;

                case PlayerBattleAttribute.DEF_WATER://防御属性 水
                    DefWater = (uint)value;
                    break;

                case PlayerBattleAttribute.DEF_EARTH://防御属性 土
                    DefEarth = (uint)value;
                    break;

                case PlayerBattleAttribute.SPEED://移动速度
                    Speed = (uint)value;
                    break;

                case PlayerBattleAttribute.ATT_SPEED://攻击速度
                    AttSpeed = (uint)value;
                    break;
            }
        }

        public uint GetAttributeValue(int type)
        {
            // Stays 0 for any code with no case, so an unknown code and a genuine 0 look the same
            // to callers.
            uint value = 0;
            switch (type)
            {
                case PlayerBattleAttribute.CURHP://当前血量
                    value = CurHp;
                    break;

                case PlayerBattleAttribute.MAX_HP://血量上限
                    value = Hp;
                    break;

                case PlayerBattleAttribute.CURMP://当前魔法
                    value = CurMp;
                    break;

                case PlayerBattleAttribute.MAX_MP://魔法上线
                    value = Mp;
                    break;

                case PlayerBattleAttribute.ATTACK://攻击力
                    value = Att;
                    break;

                case PlayerBattleAttribute.DEFENCE://防御力
                    value = Def;
                    break;

                case PlayerBattleAttribute.HIT://命中
                    value = Hit;
                    break;

                case PlayerBattleAttribute.DODGE://躲闪
                    // A negative Dodge wraps to a large uint here, for example -5 becomes
                    // 4294967291.
                    value = (uint)Dodge;
                    break;

                case PlayerBattleAttribute.Crit://暴击
                    value = Crit;
                    break;

                case PlayerBattleAttribute.FLEX://韧性
                    value = Flex;
                    break;

                case PlayerBattleAttribute.HURT_RE://物理减免
                    value = HurtRe;
                    break;

                case PlayerBattleAttribute.DEF_RE://物理反击
                    value = DefRe;
                    break;

                case PlayerBattleAttribute.HURT://增伤害
                    value = Hurt;
                    break;

                case PlayerBattleAttribute.ATT_FIRE://攻击属性 火
                    value = AttFire;
                    break;

                case PlayerBattleAttribute.ATT_GOLD://攻击属性 金
                    value = AttGold;
                    break;

                case PlayerBattleAttribute.ATT_WOOD://攻击属性  木
                    value = AttWood;
                    break;

                case PlayerBattleAttribute.ATT_WATER://攻击属性 水
                    value = AttWater;
                    break;

                case PlayerBattleAttribute.ATT_EARTH://攻击属性 土
                    value = AttEarth;
                    break;

                case PlayerBattleAttribute.DEF_FIRE://防御属性 火
                    value = DefFire;
                    break;

                case PlayerBattleAttribute.DEF_GOLD://防御属性 金
                    value = DefGold;
                    break;

                case PlayerBattleAttribute.DEF_WOOD://防御属性 木
                    value = DefWood;
                    break;

                case PlayerBattleAttribute.DEF_WATER://防御属性 水
                    value = DefWater;
                    break;

                case PlayerBattleAttribute.DEF_EARTH://防御属性 土
                    value = DefEarth;
                    break;

                case PlayerBattleAttribute.SPEED://移动速度
                    value = Speed;
                    break;

                case PlayerBattleAttribute.ATT_SPEED://攻击速度
                    value = AttSpeed;
                    break;
            }

            return value;
        }

        private uint _hurtResist;
        /// <summary>
        /// 物理反弹
        /// </summary>
        public uint HurtResist
        {
            // Unlike the attributes above, HurtResist and HurtDownResist are stored plainly, with
            // no encoded copies and no check.
            get { return _hurtResist; }
            set { _hurtResist = value; }
        }
        public uint HurtDownResist;

        
        public bool IsUnbeatable
        {
            // True if either the explicit flag or StateFlag bit 4 is set. The setter changes only
            // the explicit flag, so setting it false leaves the role unbeatable while bit 4 stays
            // on.
            get { return _isUnbeatable || isNoBeAttack(); }
            set { _isUnbeatable = value; }
        }

        public bool IsVertigo
        {
            get
            {
                return _isVertigo;
            }
            set
            {
                // Only stores the value; no status bit is changed and the controller is not told.
                if (value != _isVertigo)
                {
                    _isVertigo = value;
                }
            }
        }

        //魅惑状态，会移动到Charm点
        public bool IsCharm()
        {
            // Bit 5 (value 32) of StateFlag. For example, a flag of 33 means both charmed and
            // unable to move.
            return (stateFlag & (1 << 5)) != 0;
        }

        //禁止移动状态
        public bool IsNoMove()
        {
            // For the local player, matched by MeVo.instance.Id, disabled map input overrides bit
            // 0 and reports movement as allowed. Every other role reads only bit 0 (value 1).
            if (Id == MeVo.instance.Id)
            {
                if (MapMode.DisableInput)
                {
                    return false;
                }
            }
            return (stateFlag & (1 << 0)) != 0;
        }
        //禁止施放技能
        public bool isNoUseSkill()
        {
           // Bit 1 (value 2) of StateFlag.
           return (stateFlag & (1 << 1)) != 0;
        }
        //睡眠状态
        public bool isSleep()
        {
            // Bit 2 (value 4) of StateFlag.
            return (stateFlag & (1 << 2)) != 0;
        }
        //隐身状态
        public bool isHide()
        {
            // Bit 3 (value 8). CheckFlagLimit asks the controller's display object to re-check
            // hiding whenever StateFlag is assigned.
            return (stateFlag & (1 << 3)) != 0;
        }
        //禁止受到攻击
        public bool isNoBeAttack()
        {
            // Bit 4 (value 16), also folded into IsUnbeatable.
            return (stateFlag & (1 << 4)) != 0;
        }

        public void SetUnbeatFlag()
        {
            // Sets bit 4 on the field directly, leaving the other bits unchanged, and does not run
            // CheckFlagLimit. Within this class, only assigning StateFlag can clear the bit again.
            stateFlag = stateFlag | (1 << 4);
        }

        private bool _isUnbeatable;
       
        /// <summary>
        /// Called by any encoded getter whose copies disagree with the plain value. It shows the
        /// localized text for key BaseRoleVo_100 and schedules Application.Quit two seconds later
        /// through vp_Timer. Every failing read schedules another timer, and the getter still
        /// returns its fallback at once. Application.Quit has no effect inside the Unity editor.
        /// </summary>
        private void HandleCheat()
        {
            MessageManager.Show(LanguageManager.GetWord("BaseRoleVo_100"));
            vp_Timer.In(2f, new vp_Timer.Callback(() => 
            {
                Application.Quit();
            }), null);
        }
        
        private void SetBuffStatus(List<uint> oldBuffers)
        {
            // Without a Controller the whole diff is skipped, and this method does not record the
            // changes to apply later.
            if (Controller == null)
            {
                return;
            }

            // The first pass turns on effects for ids new to the current list, and the second
            // turns off ids that have gone; ids in both lists are left alone. Contains is a linear
            // scan, so cost grows with the product of the two list sizes.
            for (int i = 0; i < buffer.Count; i++)
            {
                if (!oldBuffers.Contains(buffer[i]))
                {
                    Controller.SetBuffEffect(buffer[i], true);
                }
            }

            for (int i = 0; i < oldBuffers.Count; i++)
            {
                if (!buffer.Contains(oldBuffers[i]))
                {
                    Controller.SetBuffEffect(oldBuffers[i], false);
                }
            }
        }

        private void CheckFlagLimit()
        {
            // Runs after every StateFlag assignment. The display object re-checks hiding first.
            // Then a role that cannot move, per IsNoMove and its local-player exception, has its
            // walk stopped; nothing resumes walking when the bit clears.
            if (Controller != null && Controller.Me != null)
            {
                Controller.Me.CheckHide();
            }

            if (IsNoMove()) 
            {
                if (Controller != null)
                {
                    Controller.StopWalk(true);
                }
            }
        }

        public void AddBuffID(uint buffID)
        {
            // Skips ids already present, so this path never adds duplicates and switches an effect
            // on only once. The effect is applied only if a Controller is attached at that moment.
            if (!buffer.Contains(buffID))
            {
                buffer.Add(buffID);

                if (Controller != null)
                {
                    Controller.SetBuffEffect(buffID, true);
                }
            }
        }
        public bool removeBuffID(uint buffID)
        {
            // Returns false with no side effects when the id is absent, and List.Remove drops only
            // the first match. For buff id 100024 on a role whose Type is 400, the controller's
            // attack controller is taken as a MonsterAttackController and also gets
            // RecoveryShieldDef, after the effect is switched off.
            if (buffer.Contains(buffID))
            {
                buffer.Remove(buffID);

                if (Controller != null)
                {
                    Controller.SetBuffEffect(buffID, false);
                    if (buffID==100024 &&Type == 400)
                    {
                        (Controller.AttackController as MonsterAttackController).RecoveryShieldDef();
                    }
                }
                return true;
            }
            return false;
        }

        #region 属性赋值

        /// <summary>
        ///     设置属性
        /// </summary>
        /// <param name="attr">PBaseAttr</param>
        public void setAttrByPBaseAttr(PBaseAttr attr)
        {
            // Copies a PBaseAttr record into every encoded attribute through its setter, so each
            // value gets fresh copies. Current HP and MP are written before their maximums, and
            // nothing here clamps CurHp to Hp. dodge is cast to int for the signed Dodge setter.
            CurHp = attr.hpCur;
            CurMp = attr.mpCur;
            Hp = attr.hpFull;
            Mp = attr.mpFull;
            Att = attr.att;
            Def = attr.def;
            Hit = attr.hit;
            Dodge = (int)attr.dodge;
            Crit = attr.crit;
            Flex = attr.flex;
            HurtRe = attr.hurtRe;
            DefRe = attr.defRe;
            Hurt = attr.hurt;
            AttFire = attr.attFire;
            AttGold = attr.attGold;
            AttWood = attr.attWood;
            AttWater = attr.attWater;
            AttEarth = attr.attEarth;
            DefFire = attr.defFire;
            DefGold = attr.defGold;
            DefWood = attr.defWood;
            DefWater = attr.defWater;
            DefEarth = attr.defEarth;
            HurtRatioGold = attr.hurtRatioGold;
            HurtRatioWood = attr.hurtRatioWood;
            HurtRatioWater = attr.hurtRatioWater;
            HurtRatioFire = attr.hurtRatioFire;
            HurtRatioEarth = attr.hurtRatioEarth;
            Speed = attr.speed;
            AttSpeed = attr.attSpeed;
            FightPoint = attr.fightPoint;
        }

        #endregion
    }
}
