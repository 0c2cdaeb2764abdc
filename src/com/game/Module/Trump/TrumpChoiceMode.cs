/*
 * Keeps the client's trump line-up state: one line-up message per TrumpChoiceType, the rent list
 * and the last battle trump list. Lookups resolve an id against own trumps first, then rented
 * trumps, then the opponent trumps in a line-up. Replies to the update methods raise DataUpdate
 * events keyed by the kind or by updateRentList. getActiveSuits checks every suit config row
 * against a list of ids to find the suits it completes. When no kind is given, methods that take
 * one fall back to the kind of the open TrumpChoiceView.
 */
using com.game.module.test;
using Proto;
using System;
using System.Collections.Generic;
using com.game.vo;
using com.game.data;
using com.game.manager;
using com.game.utils;

namespace Com.Game.Module.Trump
{
    class TrumpChoiceMode : BaseMode<TrumpChoiceMode>
    {
        /// <summary>
        /// Event ids passed to DataUpdate. setRentList raises updateRentList, while line-up changes
        /// raise the kind value itself.
        /// </summary>
        public const int updateRentList = 100;
        public const int updateCurActiveTrumps = 101;

        public List<PCustomDataType.PTrump> trumpList = new List<PCustomDataType.PTrump>();
        public List<PCustomDataType.PTrump> rentList { get; private set; }

        /// <summary>
        /// Seeded in the constructor with an empty message for each supported kind, so
        /// getChoiceData finds those kinds before any reply arrives. Any other kind throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<TrumpChoiceType, TrumpActiveMsg_38_14> trumpChoiceDic;
        /// <summary>
        /// Set once an OnDef reply has been stored. Nothing in this class resets it.
        /// </summary>
        public bool hadGetDefTrump = false;
        public TrumpChoiceMode():base()
        {
            // Twenty-two kinds are registered. Adding the same kind twice would throw, so each
            // kind appears once.
            trumpChoiceDic = new Dictionary<TrumpChoiceType, TrumpActiveMsg_38_14>();
            trumpChoiceDic.Add(TrumpChoiceType.OnPvp, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnKF3, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnCycle, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnDef, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnKF6, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnCYDLcombat, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnSevenDayRank, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.PKMall, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnBattle, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnCopyCave, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnAdvance, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnBoss, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnFiveRefine, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnTeamCopy, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnPvpDuel, new TrumpActiveMsg_38_14());

            trumpChoiceDic.Add(TrumpChoiceType.Defense, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.Attack, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.CrossWorldBattleAttack, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.CrossWorldBattleDefense, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.CrossWorldBattlePrepare, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.CrossWord, new TrumpActiveMsg_38_14());
            trumpChoiceDic.Add(TrumpChoiceType.OnExploration, new TrumpActiveMsg_38_14());
            rentList = new List<PCustomDataType.PTrump>();
        }

        public void setChoiceData(TrumpActiveMsg_38_14 msg)
        {
            // The whole stored message is replaced rather than merged, and the kind byte doubles
            // as the event id.
            trumpChoiceDic[(TrumpChoiceType)msg.type] = msg;
            if(msg.type == (byte)TrumpChoiceType.OnDef)
            {
                hadGetDefTrump = true;
            }
            DataUpdate(msg.type);
        }

        public TrumpActiveMsg_38_14 getChoiceData(byte type)
        {
            return trumpChoiceDic[(TrumpChoiceType)type];
        }

        /// <summary>
        /// 获取可上交数量
        /// </summary>
        /// <returns></returns>
        public int GetCanFightPetCount(TrumpChoiceType type)
        {
            // Counts own trumps whose config has control set and whose HP in that kind's line-up
            // is above zero. Pets missing from the HP list read as 10000, so they count.
            int count = 0;
            for(int i =0;i<Singleton<TrumpMode>.Instance.AllTrumps.Count;i++)
            {
                if(Singleton<TrumpMode>.Instance.AllTrumps[i].SysTrump.control)
                {
                    if(getPetHp((byte)type,TrumpVo.long2int(Singleton<TrumpMode>.Instance.AllTrumps[i].Id)) > 0)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Linear search of the line-up's HP pairs. The first matching key wins, and an id that is
        /// not found returns 10000.
        /// </summary>
        public uint getPetHp(byte type,uint petId)
        {
            TrumpActiveMsg_38_14 data = getChoiceData(type);
            for(int i = 0; i < data.petHpInfo.Count;i++)
            {
                if (petId == data.petHpInfo[i].key)
                {
                    return data.petHpInfo[i].val;
                }
            }
            return 10000;
        }

        public void setRentList(List<PCustomDataType.PTrump> list, bool needCallUpdate = true)
        {
            // The list is stored by reference. Passing needCallUpdate as false lets a caller
            // replace it without raising updateRentList.
            rentList = list;
            if(needCallUpdate)
            {
                DataUpdate(updateRentList);
            }
        }

        /// <summary>
        /// Returns the first rented trump with that instance id, or null.
        /// </summary>
        public PCustomDataType.PTrump getPTrupFromRentList(uint id)
        {
            for(int i = 0; i < rentList.Count;i++)
            {
                if(rentList[i].id == id)
                {
                    return rentList[i];
                }
            }
            return null;
        }


        /// <summary>
        /// A suit of type 1 lists (title, count) pairs, and every pair must be met. For example,
        /// [3,2,5,1] needs at least two trumps of title 3 and one of title 5. Other suit types list
        /// config trump ids, and every one must be present. A suit with no contents counts as
        /// active. isTrumpId says whether idList holds config ids or instance ids.
        /// </summary>
        public List<SysTrumpSuit> getActiveSuits(List<uint> idList,bool isTrumpId = false)
        {
            List<SysTrumpSuit> result = new List<SysTrumpSuit>();
            Dictionary<uint, object> suitDic = BaseDataMgr.instance.GetDicByType<SysTrumpSuit>();
            SysTrumpSuit suit;
            int[] listContents;
            int tempCount = 0;
            bool active;
            foreach (object o in suitDic.Values)
            {
                active = true;
                suit = (SysTrumpSuit)o;
                if (suit.type == 1)
                {
                    listContents = StringUtils.GetArrayStringToInt(suit.contents);
                    // The index advances by two because each title is followed by its required
                    // count.
                    for (tempCount = 0; tempCount < listContents.Length; tempCount = tempCount + 2)
                    {
                        if (!checkTrumpListTitleEnough(idList, listContents[tempCount], listContents[tempCount + 1], isTrumpId))
                        {
                            active = false;
                            break;
                        }
                    }
                }
                else
                {
                    listContents = StringUtils.GetStringToInt(suit.contents);
                    for (tempCount = 0; tempCount < listContents.Length; tempCount++)
                    {
                        if (!checkTurmpListContains(idList, (uint)listContents[tempCount], isTrumpId))
                        {
                            active = false;
                            break;
                        }
                    }
                }
                if (active)
                {
                    result.Add(suit);
                }
            }
            return result;
        }

        /// <summary>
        /// 检测宝具列表阶章数量是否足够
        /// </summary>
        /// <param name="trumpList">宝具列表</param>
        /// <param name="title">阶章</param>
        /// <param name="count">数量</param>
        private bool checkTrumpListTitleEnough(List<uint> trumpList,int title,int count,bool isTrumpId)
        {
            // The count covers every list entry whose config title matches, and the check passes
            // at count or more. A required count of 0 always passes.
            int countNum = 0;
            for(int i = 0; i < trumpList.Count;i++)
            {
                if(isTrumpId)
                {
                    var trumpVo = BaseDataMgr.instance.GetSysTrump(trumpList[i]);
                    if(trumpVo.title == title)
                    {
                        countNum++;
                    }

                }
                else 
                {
                    // Instance ids are resolved through getPTrumpById with the open view's kind,
                    // so opponent trumps of that kind are included.
                    if (BaseDataMgr.instance.GetDataById<SysTrumpVo>(getPTrumpById(trumpList[i]).trumpId).title == title)
                    {
                        countNum++;
                    }
                }
            }
            if(countNum >= count)
            {
                return true;
            }
            return false;
        }

        private bool checkTurmpListContains(List<uint> idList,uint trumpId,bool listIsTrumpId)
        {
            if (listIsTrumpId)
            {
                // Config ids are matched directly. Instance ids are first resolved to their raw
                // data and compared by trumpId, and an unresolved id simply does not match.
                return idList.IndexOf(trumpId) != -1;
            }
            else
            {
                for (int tempCount = 0; tempCount < idList.Count; tempCount++)
                {
                    PCustomDataType.PTrump ptrump = getPTrumpById(idList[tempCount]);
                    if (ptrump != null && ptrump.trumpId == trumpId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public List<PCustomDataType.PActiveTrump> saveChoiceTrumpList(List<uint> ids,TrumpChoiceType type)
        {
            // The stored message's list is cleared and refilled in place, so getChoiceData and the
            // send methods see the new order. The same reference is returned.
            List<PCustomDataType.PActiveTrump> list = Singleton<TrumpChoiceMode>.Instance.getChoiceData((byte)type).activeList;
            list.Clear();
            for (int tempCount = 0; tempCount < ids.Count; tempCount++)
            {
                PCustomDataType.PActiveTrump ptrump = new PCustomDataType.PActiveTrump();
                ptrump.id = ids[tempCount];
                // Positions are 1-based in selection order. self is 1 for the player's own trumps
                // and 0 for rented or other ones.
                ptrump.pos = (byte)(tempCount + 1);
                if(Singleton<TrumpMode>.Instance.GetTrumpById(ids[tempCount]) != null)
                {
                    ptrump.self = 1;
                }
                else
                {
                    ptrump.self = 0;
                }
                list.Add(ptrump);
            }
            return list;
        }

        public void defTrumpSetSuccesd()
        {
            // Raises the same event id that setChoiceData uses for OnDef replies.
            DataUpdate((int)TrumpChoiceType.OnDef);
        }

        /// <summary>
        /// Lookup order is own trumps, then the rent list, then the opponent trumps of that kind.
        /// An own trump is returned as stored, while the others are built into a new TrumpVo on
        /// every call. An unknown id returns null.
        /// </summary>
        public TrumpVo getTrumpVoById(uint id,TrumpChoiceType type = TrumpChoiceType.None)
        {
            if(type == TrumpChoiceType.None)
            {
                type = Singleton<TrumpChoiceView>.Instance.type;
            }
            TrumpVo result = TrumpMode.Instance.GetTrumpById(id);
            if (result == null)
            {
                PCustomDataType.PTrump p = getRentPTrumpById(id);
                if (p == null)
                {
                    p = findPTrumpById(id, getChoiceData((byte)type).theirTrump);
                }
                if (p != null)
                {
                    result = TrumpLogic.CreateTrumpVo(p);
                }
            }
            return result;
        }

        /// <summary>
        /// 根据参战宝具传过来的ID，获取数据
        /// </summary>
        /// <returns>宝具数据</returns>
        public PCustomDataType.PTrump getPTrumpById(uint id,TrumpChoiceType type = TrumpChoiceType.None)
        {
            if (type == TrumpChoiceType.None)
            {
                type = Singleton<TrumpChoiceView>.Instance.type;
            }
            TrumpVo vo = TrumpMode.Instance.GetTrumpById(id);
            if(vo != null)
            {
                return vo.pTrump;
            }

            PCustomDataType.PTrump p  = getRentPTrumpById(id);
            if (p != null)
            {
                return p;
            }
            return findPTrumpById(id, getChoiceData((byte)type).theirTrump);
        }

        public PCustomDataType.PTrump getRentPTrumpById(uint id)
        {
            return findPTrumpById(id,rentList);
        }

        /// <summary>
        /// Returns the first entry with the instance id, or null when none matches.
        /// </summary>
        private PCustomDataType.PTrump findPTrumpById(uint id,List<PCustomDataType.PTrump> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].id == id)
                {
                    return list[i];
                }
            }
            return null;
        }

        public bool checkDefActiveListHaveTrump(uint trumpID)
        {
            // Only the stored OnDef line-up is checked, matched by instance id.
            TrumpActiveMsg_38_14 tempData = Singleton<TrumpChoiceMode>.Instance.getChoiceData((byte)TrumpChoiceType.OnDef);
            foreach (PCustomDataType.PActiveTrump temp in tempData.activeList)
            {
                if (trumpID == temp.id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The HP of the pet in the line-up of that kind, as getPetHp(byte, uint).</summary>
        public uint getPetHp(TrumpChoiceType type, uint petId)
        {
            return getPetHp((byte)type, petId);
        }
    }
}
