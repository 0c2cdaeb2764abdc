/*
 * Keeps the player's bag as a list of PGoods stacks and answers queries over it: lookup by
 * instance id or template id, filtering by item type, subtype or bag category, gems that fit an
 * equipment's sockets, and enhancement status. Server data enters through UpdateGoodsInfo and
 * DeleteGoods. These replace, add or remove stacks, set NeedReCheckTips on the Trump, Rune,
 * Closet, Wing and Alchemy modes for the categories touched, and raise DataUpdate codes so
 * listeners refresh. Template data comes from BaseDataMgr, with the type read either from
 * SysItemVo.type or from VoUtils. compositeAllDebris walks the bag and asks GoodsControl to
 * combine fragments.
 */
namespace Com.Game.Module.Role
{
    using com.game.module.test;
    using com.game.data;
    using com.game.manager;
    using com.game.utils;
    using com.game.vo;
    using Com.Game.Module.Trump;
    using com.game.consts;
    using Assets.Scripts.com.game.module.Alchemy;
    using Assets.Scripts.com.game.module.Alchemy.Polish;
    using Assets.Scripts.com.game.module.Alchemy.Wing;
    using System;
    using System.Collections.Generic;

    public class GoodsMode : BaseMode<GoodsMode>
    {
        public uint mergeGoodsId;

        /// <summary>
        /// Template ids below this value count as equipment in GetEquipListInBag.
        /// </summary>
        public readonly uint GoodsId = 100000;

        public readonly uint RefineGoodsId = 113758;

        /// <summary>
        /// Repository code returned by GetReposById and checked by DeleteGoods. In this class only
        /// GOODS_REPOS maps to goodsList.
        /// </summary>
        public readonly byte GOODS_REPOS = 1;

        public readonly byte EQUIP_REPOS = 2;

        /// <summary>
        /// Codes passed to DataUpdate to tell listeners what changed. UpdateGoodsInfo and
        /// DeleteGoods raise UPDATE_GOODS, UPDATE_PET_GOODS, UPDATE_RUNE and UPDATE_GRID.
        /// </summary>
        public readonly int UPDATE_GOODS = 1;

        public readonly int UPDATE_EQUIP = 2;

        public readonly int UPDATE_RUNE = 3;
        public readonly int UPDATE_GRID = 4;

        public readonly int UPDATE_PET_GOODS = 5;

        public readonly int UPDATE_ADD_GOODS = 8;

        public readonly int UPDATA_COMBINE = 9;

        /// <summary>
        /// Indexes into the hasUpdate flag arrays of UpdateGoodsInfo and DeleteGoods. MaxFlag gives
        /// the array length, so a new category must be added before it.
        /// </summary>
        public enum UpdateCode
        {
            Update_Category_All,
            Update_Category_Fabao,
            Update_Category_Materials,
            Update_Category_Rune,
            Update_Category_Consumable,
            Update_Category_Other,
            
            MaxFlag,
        }

        /// <summary>
        /// Compared with VoUtils.GetGoodsType results and with SysItemVo.type numbers. Members
        /// without an explicit value follow the previous one, so Rune=3, Material=4, Fabao=5,
        /// Consumable=6 and Medicine=7.
        /// </summary>
        public enum GoodsType 
        {
            GiftBag=1,
            Recovery=2,
            Rune,
            Material,
            Fabao,
            Consumable,
            Medicine,
            Tile=11,
            Other=18,
            Plant=21,
            Expire=30,
            Money=99,

            MaxFlag=100,
        }
        /// <summary>
        /// Tabs understood by GetPGoodsByCategory. Any value that is not All and has no branch
        /// there yields an empty list.
        /// </summary>
        public enum BagCategory
        {
            All,
            FabaoDebris,
            Materials,
            Rune,
            Consumable,

            MaxFlag,
        }
        /// <summary>
        /// Every stack in the bag. PGoods.id identifies a stack and goodsId its template, and
        /// several stacks may share one template. UpdateGoodsInfo and GetPGoodsByCategory sort this
        /// list in place with CompareByIdFunc.
        /// </summary>
        public List<PCustomDataType.PGoods> goodsList = new List<PCustomDataType.PGoods>();//背包物品

        public List<PCustomDataType.PGoods> SmeltGoodsList = new List<PCustomDataType.PGoods>();//可镶嵌宝石背包

        public GoodsMode()
        {
        }

      

        //获取装备强化状态

        public int IsStren(uint uid)
        {
            SysStrenthVo vo = GetStrenCost(uid);//获取强化消耗
            // The max-level check runs first, so an item that is both maxed and at the player's
            // level reports 3. A result of 0 means it can still be enhanced.
            if (IsStrenTop(uid))
            {
                return 3;       //最高级
            }
            else if (IsStrenOverLvl(uid))
            {
                return 2;       //超过玩家等级
            }
            else
                return 0;       //可强化
        }

        //判断是否超过玩家等级
        public bool IsStrenOverLvl(uint uid)
        {
            PCustomDataType.PGoods goods = GetPGoodsById(uid);
            // Only the first equip entry carries the level. For example, level 30 on a level-30
            // player returns true.
            int stren = goods.equip[0].stren;
            return stren >= MeVo.instance.Level;
        }

        //判断是否已经强化到最高
        public bool IsStrenTop(uint uid)
        {
            PCustomDataType.PGoods goods = GetPGoodsById(uid);
            SysEquipVo vo = BaseDataMgr.instance.GetDataById<SysEquipVo>(goods.goodsId);
            int stren = goods.equip[0].stren;
            // max_stren comes from the equipment template of the stack's goodsId.
            return stren >= vo.max_stren;
        }

        //判断强化币是否够用
        public bool IsAffordStren(uint uid)
        {
            SysStrenthVo vo = GetStrenCost(uid);//获取强化消耗
            return false;
        }

        //获取当前装备强化消耗
        public SysStrenthVo GetStrenCost(uint uid)
        {
            PCustomDataType.PGoods goods = GetPGoodsById(uid);
            if (goods.equip.Count > 0)
            {
                // Looks up the cost row for the next level, so level 4 reads key 5. The key is
                // cast to byte.
                SysStrenthVo vo = BaseDataMgr.instance.GetDataById<SysStrenthVo>((byte)(goods.equip[0].stren + 1));
                return vo;
            }
            // Returned when the stack has no equip entries.
            return null;
        }

        public int GetReposById(uint uid)
        {

            // Returns GOODS_REPOS when the instance id is in the bag and 0 otherwise.
            foreach (PCustomDataType.PGoods goods in this.goodsList)
            {
                if (goods.id == uid)
                    return GOODS_REPOS;
            }
            return 0;

        }

        public  List<PCustomDataType.PGoods> GetSmeltGemListByGoodsId(uint goodsId)
        {
            List<PCustomDataType.PGoods> rst = new List<PCustomDataType.PGoods>();
            SysEquipVo equipVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(goodsId);
            if (equipVo != null)
            {
                // gem_type lists the socket subtypes separated by commas, for example "1,3" gives
                // [1, 3].
                String[] holes = StringUtils.SplitVoString(equipVo.gem_type, ",");
                List<int> subTypeList = new List<int>();
                foreach (String str in holes)
                {
                    subTypeList.Add(int.Parse(str));
                }

                foreach (PCustomDataType.PGoods pg in this.goodsList)
                {
                    SysItemVo gemVo = BaseDataMgr.instance.GetDataById<SysItemVo>(pg.goodsId);
                    // Keeps bag stacks whose template has type 3 and a subtype in the socket list.
                    // The result is empty when the equipment template is missing.
                    if (gemVo != null && gemVo.type == 3 && subTypeList.Contains(gemVo.subtype))
                    {
                        rst.Add(pg);
                    }
                }
            }
            return rst;
        }

        public List<PCustomDataType.PGoods> GetSmeltGemListById(uint uid)//镶嵌宝石列表
        {
            // Resolves the instance to its template, then reuses the by-template search.
            SysEquipVo equipVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(GetPGoodsById(uid).goodsId);
            return GetSmeltGemListByGoodsId((uint)equipVo.id);
        }

        public List<PCustomDataType.PGoods> GetEquipListInBag()
        {
            List<PCustomDataType.PGoods> rst = new List<PCustomDataType.PGoods>();
            foreach (PCustomDataType.PGoods pg in this.goodsList)
            {
                // Uses the GoodsId threshold. For example, template 52001 counts as equipment and
                // 100005 does not.
                if (pg.goodsId < this.GoodsId)
                {
                    rst.Add(pg);
                }
            }
            return rst;
        }


        public bool IsEquipIdExist(uint uid)
        {
            // Found means the instance id is somewhere in goodsList.
            PCustomDataType.PGoods goodsInfo = GetPGoodsById(uid);
            if (goodsInfo == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }




        public List<PCustomDataType.PGoods> GetPGoodsByType(GoodsMode.GoodsType type)
        {
            List<PCustomDataType.PGoods> set = new List<PCustomDataType.PGoods>();

            for (int i = 0; i < goodsList.Count; ++i)
            {
                // Filters on the template's SysItemVo.type, not on VoUtils.GetGoodsType as the
                // ...New variants do.
                if (BaseDataMgr.instance.GetDataById<SysItemVo>(goodsList[i].goodsId).type == (int)type)
                {
                    set.Add(goodsList[i]);
                }
            }
            return set;
        }

        public List<PCustomDataType.PGoods> GetPGoodsByCategory(GoodsMode.BagCategory category)
        {
            // Sorts the shared list in place. For All, the method returns goodsList itself rather
            // than a copy, so the caller sees later changes to the bag.
            goodsList.Sort(CompareByIdFunc);

            if (category == BagCategory.All)
            {
                return goodsList;
            }
            
            List<PCustomDataType.PGoods> set = new List<PCustomDataType.PGoods>();

            foreach (PCustomDataType.PGoods pg in goodsList)
            {
                if (pg == null)
                {
                    continue;
                }

                SysItemVo vo = BaseDataMgr.instance.GetDataById<SysItemVo>(pg.goodsId);
                if (vo != null)
                {
                    if (category == BagCategory.Consumable)
                    {
                        // Consumable tab: item types 1, 4, 6, 7, 18 and 30, plus type 5 with
                        // subtype 1.
                        if (vo.type == 1 || vo.type == 4 ||
                            vo.type == 6 || vo.type == 7
                            || vo.type == 18 || vo.type == 30
                            || (vo.type == 5 && vo.subtype == 1))
                        {
                            set.Add(pg);
                        }
                    }
                    else if (category == BagCategory.FabaoDebris)
                    {
                        // Fragment tab: type 5, subtype 2.
                        if (vo.type == 5 && vo.subtype == 2)
                        {
                            set.Add(pg);
                        }
                    }
                    else if (category == BagCategory.Materials)
                    {
                        // Materials tab: type 5 with subtype 3, 4 or 5.
                        if ((vo.type == 5 && vo.subtype == 3) ||
                            (vo.type == 5 && vo.subtype == 4) ||
                            (vo.type == 5 && vo.subtype == 5))
                        {
                            set.Add(pg);
                        }
                    }
                    else if (category == BagCategory.Rune)
                    {
                        // Rune tab: every item of type 3.
                        if (vo.type == 3)
                        {
                            set.Add(pg);
                        }
                    }
                }
            }
            return set;
        }

        public PCustomDataType.PGoods GetPGoodsById(uint id)
        {

            // Linear scan. Returns the first stack with this instance id, or null.
            foreach (PCustomDataType.PGoods goods in this.goodsList)
            {
                if (goods.id == id)
                    return goods;
            }
            return null;

        }

        public PCustomDataType.PGoods GetPGoodsByGoodsId(uint goodsId)
        {

            // Narrows the search to stacks of the same type, then returns the first stack of the
            // template. Other stacks of the template are not summed; getGoodsCountInBag does that.
            List<PCustomDataType.PGoods> set = GetPGoodsByType(VoUtils.GetGoodsType(goodsId));

            foreach (PCustomDataType.PGoods goods in set)
            {
                if (goods.goodsId == goodsId)
                {
                    return goods;
                }
            }

            return null;
        }

        public List<PCustomDataType.PGoods> GetPGoodsByTypeNew(GoodsMode.GoodsType type)
        {
            List<PCustomDataType.PGoods> set = new List<PCustomDataType.PGoods>();

            foreach (PCustomDataType.PGoods goods in goodsList)
            {
                if (VoUtils.GetGoodsType(goods) == type)
                {
                    set.Add(goods);
                }
            }
            return set;
        }

        public List<PCustomDataType.PGoods> GetPGoodsByTypeNew(GoodsMode.GoodsType type, byte subType)
        {
            List<PCustomDataType.PGoods> set = new List<PCustomDataType.PGoods>();

            foreach (PCustomDataType.PGoods goods in goodsList)
            {
                // Type and subtype both come from VoUtils, here looked up by template id.
                if (VoUtils.GetGoodsType(goods) == type &&
                    VoUtils.GetGoodsSubType(goods.goodsId) == subType)
                {
                    set.Add(goods);
                }
            }
            return set;
        }

        private int GetWeight(PCustomDataType.PGoods pg)
        {
            // Sort rank for a stack. types[1] picks a base and types[2] is added to it. The order
            // is type 30, 1, 6, 5 with types[2] 1, 7, 4, 18, 3, then the rest of type 5. For
            // example, type 30 with 2 gives 102, and type 5 with 3 gives 903.
            int[] types = GoodsConst.GetGoodsOrEquipColorTypes((int)pg.goodsId);
            switch (types[1])//类型
            {
                case 30:
                    return 100 + types[2];
                case 1:
                    return 200 + types[2];
                case 6:
                    return 300 + types[2];
                case 5:
                    if (types[2] == 1)
                    {
                        return 400 + types[2];//材料
                    }
                    return 900 + types[2];//碎片
                case 7:
                    return 500 + types[2];
                case 4:
                    return 600 + types[2];
                case 18:
                    return 700 + types[2];
                case 3:
                    return 800 + types[2];
            }
            // Types not listed rank by type × 10000 + types[2]. For example, type 2 with 1 gives
            // 20001, which places it after the listed types when types[2] is small.
            return types[1] * 10000 + types[2];
        }

        public int CompareByIdFunc(PCustomDataType.PGoods left, PCustomDataType.PGoods right)
        {
            int leftWeight = GetWeight(left);
            int rightWeight = GetWeight(right);
            // Equal ranks fall back to the template id, so stacks of one template end up next to
            // each other.
            if (leftWeight == rightWeight)
            {
                return left.goodsId.CompareTo(right.goodsId);
            }
            else
            {
                return leftWeight.CompareTo(rightWeight);
            }
        }

        public int CompareByIdFunc2(PCustomDataType.PGoods left, PCustomDataType.PGoods right)
        {
            GoodsType leftType = VoUtils.GetGoodsType(left.goodsId);
            GoodsType rightType = VoUtils.GetGoodsType(right.goodsId);

            byte leftSubType = VoUtils.GetGoodsSubType(left.goodsId);
            byte rightSubType = VoUtils.GetGoodsSubType(right.goodsId);

            // Within one type, only the subtype orders the pair. Equal subtypes compare as 0.
            if (leftType == rightType)
            {
                if (leftSubType < rightSubType)
                {
                    return  -1;
                }
                else if (leftSubType > rightSubType)
                {
                    return  1;
                }
                else
                {
                    return  0;
                }
                
            }
            else
            {
                // For different types, whichever side appears earlier in this list sorts first.
                // For example, Rune against GiftBag puts GiftBag first. Two types that are both
                // absent from the list (Recovery, Expire, Money) compare as 0 and sort after all
                // listed ones.
                GoodsType[] set = {
                                      GoodsType.GiftBag,
                                      GoodsType.Consumable,
                                      GoodsType.Fabao,
                                      GoodsType.Medicine,
                                      GoodsType.Other,
                                      GoodsType.Material,
                                      GoodsType.Rune,
                                      GoodsType.Tile,
                                      GoodsType.Plant,
                                  };

                for (int i = 0; i != set.Length; ++i)
                {
                    if (leftType == set[i])
                    {
                        return  -1;
                    }
                    else if (rightType == set[i])
                    {
                        return  1;
                    }
                }

                return  0;
            }

        }

        private void SplitGoodsList()
        {
            foreach (PCustomDataType.PGoods pg in goodsList)
            {
            }
        }

        public void UpdateGoodsInfo(List<PCustomDataType.PGoods> goodsInfo)
        {
            // One flag per UpdateCode, set for each category that this batch touches.
            bool[] hasUpdate = new bool[(int)GoodsMode.UpdateCode.MaxFlag];

            // The sort runs before merging, so stacks appended below stay at the end until the
            // next sort.
            goodsList.Sort(CompareByIdFunc);

            foreach (PCustomDataType.PGoods newData in goodsInfo)//根据id更新物品列表
            {
                bool findit = false;
                for (int i = 0; i < goodsList.Count; i++)
                {
                    if (goodsList[i].id == newData.id)
                    {
                        // Replaces the whole stack object. A new count of 0 removes it, and the
                        // break right after keeps the index use safe.
                        goodsList[i] = newData;

                        if (goodsList[i].count == 0)
                        {
                            goodsList.RemoveAt(i);
                        }

                        findit = true;
                        break;
                    }
                }
                // An unknown id is added only when its count is positive, so a zero-count stack
                // never enters the bag.
                if (!findit && newData.count > 0)
                {
                    goodsList.Add(newData);
                }

                // Consumable, GiftBag and Recovery share one flag. Only the Fabao, Rune, Materials
                // and Other flags lead to extra steps below.
                switch (VoUtils.GetGoodsType(newData))
                {
                    case GoodsType.Consumable:
                        hasUpdate[(int)UpdateCode.Update_Category_Consumable] = true;
                        break;
                    case GoodsType.GiftBag:
                        hasUpdate[(int)UpdateCode.Update_Category_Consumable] = true;
                        break;
                    case GoodsType.Material:
                        hasUpdate[(int)UpdateCode.Update_Category_Materials] = true;
                        break;
                    case GoodsType.Recovery:
                        hasUpdate[(int)UpdateCode.Update_Category_Consumable] = true;
                        break;
                    case GoodsType.Rune:
                        hasUpdate[(int)UpdateCode.Update_Category_Rune] = true;
                        break;
                    case GoodsType.Fabao:
                        hasUpdate[(int)UpdateCode.Update_Category_Fabao] = true;
                        break;
                    case GoodsType.Other:
                        hasUpdate[(int)UpdateCode.Update_Category_Other] = true;
                        break;
                }
            }

            // Fabao changes make TrumpMode recheck its tips and raise UPDATE_PET_GOODS. Runes and
            // materials follow the same pattern with their own mode and code.
            if (hasUpdate[(int)UpdateCode.Update_Category_Fabao])
            {
                Singleton<TrumpMode>.Instance.NeedReCheckTips = true;
                DataUpdate(UPDATE_PET_GOODS);
            }
            
            if (hasUpdate[(int)UpdateCode.Update_Category_Rune])
            {
                Singleton<RuneMode>.Instance.NeedReCheckTips = true;
                DataUpdate(UPDATE_RUNE);
            }
            if (hasUpdate[(int)UpdateCode.Update_Category_Materials])
            {
                Singleton<ClosetMode>.Instance.NeedReCheckTips = true;
                DataUpdate(UPDATE_GRID);
            }

            // Other changes only mark Wing and Alchemy for a tip recheck and raise no extra code.
            if (hasUpdate[(int)UpdateCode.Update_Category_Other])
            {
                Singleton<WingMode>.Instance.NeedReCheckTips = true;
                Singleton<AlchemyMode>.Instance.NeedReCheckTips = true;
            }

            // Raised on every call, even when goodsInfo is empty.
            DataUpdate(UPDATE_GOODS);//存在更新物品列表，通过消息通知相关系统更新
        }

        public void DeleteGoods(List<uint> ids, byte repos)
        {
            bool[] hasUpdate = new bool[(int)UpdateCode.MaxFlag];

            // Sorts the caller's list in place.
            ids.Sort();
            PCustomDataType.PGoods goods;
            List<PCustomDataType.PGoods> list = new List<PCustomDataType.PGoods>();
            // For any other repository, list stays a new empty list, so no id is found and nothing
            // is removed.
            if (repos == GOODS_REPOS)
            {
                list = this.goodsList;
            }
            
            // An empty id list sets no flags and sends no notification.
            if (ids.Count > 0)
            {
                foreach (uint id in ids)
                {
                    goods = FindGoodsById(list, id);
                    if (goods != null)
                    {
                        list.Remove(goods);

                        switch (VoUtils.GetGoodsType(goods))
                        {
                            case GoodsType.Consumable:
                                hasUpdate[(int)UpdateCode.Update_Category_Consumable] = true;
                                break;
                            case GoodsType.GiftBag:
                                hasUpdate[(int)UpdateCode.Update_Category_Consumable] = true;
                                break;
                            case GoodsType.Material:
                                hasUpdate[(int)UpdateCode.Update_Category_Materials] = true;
                                break;
                            case GoodsType.Recovery:
                                hasUpdate[(int)UpdateCode.Update_Category_Consumable] = true;
                                break;
                            case GoodsType.Rune:
                                hasUpdate[(int)UpdateCode.Update_Category_Rune] = true;
                                break;
                            case GoodsType.Fabao:
                                hasUpdate[(int)UpdateCode.Update_Category_Fabao] = true;
                                break;
                            case GoodsType.Other:
                                hasUpdate[(int)UpdateCode.Update_Category_Other] = true;
                                break;
                        }
                    }
                }

                if (hasUpdate[(int)UpdateCode.Update_Category_Fabao])
                {
                    Singleton<TrumpMode>.Instance.NeedReCheckTips = true;
                    DataUpdate(UPDATE_PET_GOODS);
                }
                
                if (hasUpdate[(int)UpdateCode.Update_Category_Rune])
                {
                    Singleton<RuneMode>.Instance.NeedReCheckTips = true;
                    DataUpdate(UPDATE_RUNE);
                }
                if (hasUpdate[(int)UpdateCode.Update_Category_Materials])
                {
                    Singleton<ClosetMode>.Instance.NeedReCheckTips = true;
                    DataUpdate(UPDATE_GRID);
                }

                if (hasUpdate[(int)UpdateCode.Update_Category_Other])
                {
                    Singleton<WingMode>.Instance.NeedReCheckTips = true;
                    Singleton<AlchemyMode>.Instance.NeedReCheckTips = true;
                }
                // UPDATE_GOODS is raised only for the bag repository.
                if (repos == GOODS_REPOS)
                {
                    SplitGoodsList();
                    DataUpdate(UPDATE_GOODS);
                }
            }

        }

        /// <summary>
        /// 获取背包内某个物品的数量
        /// </summary>
        /// <param name="goodsId">物品id</param>
        /// <returns>物品数量</returns>
        public int getGoodsCountInBag(uint goodsId)
        {
            // Sums every stack of the template. For example, stacks of 20 and 5 give 25.
            int cnt = 0;
            foreach (PCustomDataType.PGoods pg in goodsList)
            {
                if (pg.goodsId == goodsId)
                {
                    cnt += pg.count;
                }
            }
            return cnt;
        }

        /// <summary>
        /// 合成所有的碎片
        /// </summary>
        public void compositeAllDebris()
        {
            // Total results requested, shown in the message at the end.
            uint cnt = 0;
            HashSet<uint> handledGoodsIds = new HashSet<uint>();
            foreach (PCustomDataType.PGoods pg in goodsList)
            {
                // Each template is checked once, so several stacks of one template request a
                // single combine of the full total.
                if (!handledGoodsIds.Add(pg.goodsId))
                    continue;
                global::com.game.data.SysItemVo vo = global::com.game.manager.BaseDataMgr.instance.getGoodsVo(pg.goodsId);
                if (vo == null)
                    continue;

                // Fragments are type 5 with subtype 4, or type 3 with subtype 2.
                if ((vo.type == 5 && vo.subtype == 4)
                    || (vo.type == 3 && vo.subtype == 2))
                {
                    Dictionary<uint, uint> compositeRelations = global::com.game.manager.BaseDataMgr.instance.getCompositeRelations();
                    if (compositeRelations.Count <= 0)
                        continue;

                    // Maps the fragment template id to the template it combines into. A missing
                    // entry gives 0 and the fragment is skipped.
                    uint compositeResult = compositeRelations.ContainsKey((uint)vo.id) ? compositeRelations[(uint)vo.id] : 0;
                    if (compositeResult == 0)
                        continue;

                    global::com.game.data.SysItemVo resultVo = global::com.game.manager.BaseDataMgr.instance.getGoodsVo(compositeResult);
                    if (resultVo == null)                   
                        continue;

                    // The result's formula string is parsed to ints, and element 1 is the number
                    // of fragments needed per result.
                    int[] formula = global::com.game.utils.StringUtils.GetArrayStringToInt(resultVo.formula);
                    int cost = formula[1];
                    int count = getGoodsCountInBag(pg.goodsId);
                    // count / cost is integer division before the float conversion. For example, 7
                    // fragments at 3 each give 2, and Floor leaves it at 2.
                    float dividend = count / cost;
                    uint ret = (uint)System.Math.Floor(dividend);

                    // 如果是0件,不合成
                    if (ret == 0)
                        continue;

                    // One combine request per template, for the full number of results.
                    cnt += ret;
                    // 开始合成
                    com.game.module.test.Singleton<GoodsControl>.Instance.combineGoods(compositeResult, (uint)dividend);
                }
            }

            // The message is shown even when nothing was combined, with a total of 0.
            global::com.game.Public.Message.MessageManager.Show(string.Format(global::com.game.manager.LanguageManager.GetWord("GoodsMode_100"),cnt));
        }

        private PCustomDataType.PGoods FindGoodsById(List<PCustomDataType.PGoods> list, uint id)
        {

            // Same scan as GetPGoodsById, but over the given list.
            foreach (PCustomDataType.PGoods goods in list)
            {
                if (goods.id == id)
                    return goods;
            }
            return null;

        }


    }
}
