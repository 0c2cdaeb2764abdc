/*
 * Holds the player's wing state from the server and derives the red-dot hints for wing upgrading
 * and awakening. WingControl pushes decoded replies in through updateWingInfo and the success
 * methods, each of which raises a numbered DataUpdate code for listening views. InitConfig splits
 * the wing equipment config into upgrade and change lists and must run before those lists are
 * used. Ownership queries search growList, whose entries pair a wing id with its star or awaken
 * level, and search changeList for change-type wings.
 */
using System;
using System.Collections.Generic;
using com.game.module.test;
using com.game.data;
using com.game.utils;
using PCustomDataType;
using com.game.manager;
using Com.Game.Module.Role;
using com.game.vo;

namespace Assets.Scripts.com.game.module.Alchemy.Wing
{
    class WingMode : BaseMode<WingMode>
    {
        /// <summary>
        /// Cached upgrade hint, recomputed only while NeedReCheckTips is true.
        /// </summary>
        private bool _isShowTips = false;

        /// <summary>
        /// Codes passed to DataUpdate in this class: 1 for wing acquired, 2 for info refreshed, 5
        /// for wing equipped, 6 for awaken succeeded, and 100 when the hint must be re-read.
        /// </summary>
        public readonly int UPDATE_CODE_1 = 1;
        public readonly int UPDATE_CODE_2 = 2;
        public readonly int UPDATE_CODE_3 = 3;
        public readonly int UPDATE_CODE_4 = 4;
        public readonly int UPDATE_CODE_5 = 5;
        public readonly int UPDATE_CODE_6 = 6;
        public readonly int UPDATA_RED_TIPS = 100;

             //幻翼进阶autobuy
        public bool autoBuyItem_advanced = false;
        //进阶不提示
        public bool notTipsAgain_advanced = false;
        //幻翼觉醒autobuy
        public bool autoBuyItem_awaken = false;
        //觉醒不提示
        public bool notTipsAgain_awaken = false;

        private bool _needReCheckTips = true;
        public WingMode()
        {
            
        }

        public override bool ShowTips
        {
            get
            {
                // After one check with wingInfo present, the flag is cleared. Later reads return
                // the cached value until NeedReCheckTips is set to true again.
                if (NeedReCheckTips)
                {
                    _isShowTips = checkAdvancedRedTips();
                    if (wingInfo != null)
                    {
                        NeedReCheckTips = false;
                    }
                }
                return _isShowTips;
            }
        }

        public bool NeedReCheckTips
        {
            get { return _needReCheckTips; }
            set 
            {
                _needReCheckTips = value;
                // Only setting the flag to true notifies listeners, prompting them to read
                // ShowTips and so recompute the hint.
                if (_needReCheckTips)
                {
                    DataUpdate(UPDATA_RED_TIPS);
                }
            }
        }

        public void updateData()
        {
            DataUpdate(UPDATE_CODE_2);
        }



        public List<uint> WingAdvancedIdList { get; private set; }
        public List<uint> WingChangeIdList { get; private set; }
        public void InitConfig()
        {
            WingAdvancedIdList = new List<uint>();
            WingChangeIdList = new List<uint>();
            var equipDic = BaseDataMgr.instance.GetDicByType<SysEquipVo>();
            // Equipment of type 4 is sorted by subtype: subtype 1 goes into the upgrade list and
            // subtype 2 into the change list, and other subtypes are skipped. Both lists are
            // rebuilt from scratch on every call.
            foreach (SysEquipVo val in equipDic.Values)
            {
                if (val.type == 4)
                {
                    if (val.subtype == 1)
                    {
                        WingAdvancedIdList.Add((uint)val.id);
                    }
                    else if (val.subtype == 2)
                    {
                        WingChangeIdList.Add((uint)val.id);
                    }
                }
            }
        }




        public Proto.WingInfoMsg_51_2 wingInfo { get; private set; } = new Proto.WingInfoMsg_51_2();

        public void wingGetSuccsed()
        {
            DataUpdate(UPDATE_CODE_1);
        }

        public   void wingEquipedSuccsed()
        {
            DataUpdate(UPDATE_CODE_5);
        }


        public void wingAwakenSuccsed()
        {
            DataUpdate(UPDATE_CODE_6);
        }

        public void updateWingInfo(Proto.WingInfoMsg_51_2 info)
        {
            // The reply object replaces the held info outright and is not merged into it.
            wingInfo = info;
            DataUpdate(UPDATE_CODE_2);
        }

        
        public bool checkAdvancedRedTips()
        {
            Proto.WingInfoMsg_51_2 curWingInfo = Singleton<WingMode>.Instance.wingInfo;
            // Before wingInfo arrives, or for a player with no owned wing, the hint never shows.
            if (curWingInfo == null || curWingInfo.growList.Count <= 0)
            {
                return false;
            }
            // Both the current level's row and the next level's row are looked up. A missing next
            // row means the wing is at max level.
            SysWingGrowVo growVo = BaseDataMgr.instance.GetDataById<SysWingGrowVo>(curWingInfo.level);
            SysWingGrowVo upVo = BaseDataMgr.instance.GetDataById<SysWingGrowVo>(curWingInfo.level + 1u);
            if (upVo == null)//满级隐藏 
            {
                return false;
            }
            // The wing level may not pass the player level. For example, a level-30 wing on a
            // level-30 player shows no hint.
            if (curWingInfo.level >= MeVo.instance.Level)//等级已达当前最大限制
            {
                return false;
            }
            if (curWingInfo.growAdd.Count > 0)//如果属性加成超出上限
            {
                bool flag = false;
                // Entries 0, 1 and 2 are compared with the current row's hp, att and def caps, and
                // flag becomes true if any is below its cap. With caps 100/50/30, growAdd
                // 100/50/30 leaves flag false, so the hint shows without checking cost. growAdd
                // 90/50/30 sets flag and falls through to the cost check.
                for (int i = 0; i < curWingInfo.growAdd.Count; i++)
                {
                    switch (i)
                    {
                        case 0:
                            if (curWingInfo.growAdd[i] < growVo.hp) {
                                flag = true;
                            }
                            break;
                        case 1:
                            if (curWingInfo.growAdd[i] < growVo.att)
                            {
                                flag = true;
                            }
                            break;
                        case 2:
                            if (curWingInfo.growAdd[i] < growVo.def)
                            {
                                flag = true;
                            }
                            break;
                        default:
                            break;
                    }
                }

                if (flag == false)
                {
                    return true;
                }
            }
            // The parsed goods value gives an item id at index 0 and a required count at index 1.
            // The hint needs enough gold and at least that many items in the bag: needing 5 and
            // holding 5 is enough.
            int[] itemArray = StringUtils.GetStringToInt(growVo.goods);
            SysItemVo itemVo = BaseDataMgr.instance.GetDataById<SysItemVo>((uint)itemArray[0]);
            int bagItemCount = Singleton<GoodsMode>.Instance.getGoodsCountInBag((uint)itemVo.id);
            //经验不足 材料不足
            return (growVo.gold <= MeVo.instance.gold && !(itemArray[1] > bagItemCount));

        }


        /// <summary>
        /// True when any owned wing passes checkWingCanWaken, and false when no wing is owned.
        /// </summary>
        public bool checkAwakenRedTips()
        {
            if (wingInfo.growList.Count <= 0)
            {
                return false;
            }

            foreach(PKeyValue pkv in wingInfo.growList)
            {
                if (checkWingCanWaken(pkv.key))
                {
                    return true;
                }
            }

            return false;
        }

        public bool checkWingCanWaken(uint wingId)//觉醒提示逻辑
        {
            PKeyValue pkv = Singleton<WingMode>.Instance.FindOwnWing(wingId);
            // The owned entry's val is the wing's current awaken level. Unowned wings never
            // produce a hint.
            byte lv = 0;
            if (pkv != null)
            {
                lv = (byte)pkv.val;
            }
            else
            {
                return false;
            }

            // The cost comes from the current level's row. A missing next-level row means the wing
            // is fully awakened.
            SysWingAwakeVo growVo = BaseDataMgr.instance.GetWingAwakenVo(wingId, lv);
            int[] attArray = StringUtils.GetStringToInt(growVo.att);
            SysWingAwakeVo upVo = BaseDataMgr.instance.GetWingAwakenVo(wingId, (byte)(lv + 1));
            if (upVo == null)//满级隐藏 
            {
               return false;
            }

            int[] itemArray = StringUtils.GetStringToInt(growVo.goods);
            SysItemVo itemVo = BaseDataMgr.instance.GetDataById<SysItemVo>((uint)itemArray[0]);
            int bagItemCount = Singleton<GoodsMode>.Instance.getGoodsCountInBag((uint)itemVo.id);
            return  bagItemCount >= itemArray[1];

        }


        /// <summary>
        /// The owned wing's star level, or 0 when the wing is not owned.
        /// </summary>
        public byte GetWingStar(uint wingId)
        {
            PKeyValue pkv = FindOwnWing(wingId);
            return (pkv != null) ? (byte)pkv.val : (byte)0;
        }




        public PKeyValue FindOwnWing(uint wingId)
        {
            // A null wingInfo yields null. Otherwise this is a linear search of growList by key
            // that returns the first match.
            if (wingInfo == null)
            {
                return null;
            }
            foreach (PKeyValue pkv in wingInfo.growList)
            {
                if (wingId == pkv.key)
                {
                    return pkv;
                }
            }
            return null;
        }


        public bool FindOwnWingAll(uint wingId)
        {
            // Ownership depends on the wing kind in the equipment config: subtype 1 is checked
            // against growList and subtype 2 against changeList. Unknown ids and other subtypes
            // return false.
            SysEquipVo vo = BaseDataMgr.instance.GetDataById<SysEquipVo>(wingId);
            if (vo == null)
            {
                return false;
            }

            if (vo.subtype == 1)
            {
                return Singleton<WingMode>.Instance.FindOwnWing(wingId) != null;
            }
            else if (vo.subtype == 2)
            {
                return wingInfo.changeList.Contains(wingId);
            }

            return false;

        }


    }
}
