using System;
using System.Collections.Generic;
using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.module.test;
using com.game.utils;
using com.game.vo;
using Com.Game.Module.Role;
using PCustomDataType;

namespace Assets.Scripts.com.game.module.Alchemy.Polish
{
    /// <summary>
    /// The runes' state and rules. A rune is a goods of type 3 (GoodsType.Rune); its subtype is its
    /// kind, and kind n goes into hole n of the five holes of a piece of common equipment, which
    /// takes the kinds its gem_type names. Upgrading a rune merges count of it (its upgrade's
    /// formula) with gold (its other) into the next one.
    /// </summary>
    public class RuneMode : BaseMode<RuneMode>
    {
        /// <summary>The DataUpdate code of the rune red dot to work out anew.</summary>
        public readonly int UPDATE_RED_TIPS = 100;

        /// <summary>The DataUpdate code of a rune set in, taken out or upgraded.</summary>
        public readonly int UPDATE_RUNE = 1;

        public const int HOLE_COUNT = 5;

        /// <summary>The total rune level from which the bonus stops growing.</summary>
        public const int MAX_TOTAL_LV = 50;

        private bool needReCheckTips = true;
        private bool isShowTips;

        /// <summary>Set when the runes in the bag or on the equipment changed; it tells the red dot's viewers.</summary>
        public bool NeedReCheckTips
        {
            get { return needReCheckTips; }
            set
            {
                needReCheckTips = value;
                if (value)
                {
                    DataUpdate(UPDATE_RED_TIPS);
                }
            }
        }

        /// <summary>The red dot: a worn piece has a rune to upgrade, or a free hole that a bag rune fits.</summary>
        public bool checkNeedTips()
        {
            if (needReCheckTips)
            {
                List<PGoods> bagRunes = Singleton<GoodsMode>.Instance.GetPGoodsByType(GoodsMode.GoodsType.Rune);
                isShowTips = Singleton<RoleMode>.Instance.getCommonEquipList().Exists(delegate(PGoods equip)
                {
                    return checkEquipHasRuneCanUp(equip) || checkEquipCanInlayRune(equip, bagRunes);
                });
                needReCheckTips = false;
            }
            return isShowTips;
        }

        /// <summary>Worn pieces in the order of GoodsConst.equipSortList.</summary>
        public static int equipSort(PGoods left, PGoods right)
        {
            return GoodsConst.equipSortList.IndexOf(BaseDataMgr.instance.getEquipVo(left.goodsId).pos)
                .CompareTo(GoodsConst.equipSortList.IndexOf(BaseDataMgr.instance.getEquipVo(right.goodsId).pos));
        }

        /// <summary>Bag runes: the better quality first, then the higher level, then by kind.</summary>
        public static int runeSort(PGoods left, PGoods right)
        {
            SysItemVo a = BaseDataMgr.instance.getGoodsVo(left.goodsId);
            SysItemVo b = BaseDataMgr.instance.getGoodsVo(right.goodsId);
            if (a.color != b.color)
            {
                return b.color.CompareTo(a.color);
            }
            if (a.lvl != b.lvl)
            {
                return b.lvl.CompareTo(a.lvl);
            }
            return a.id.CompareTo(b.id);
        }

        /// <summary>The hole a rune goes into, from 0: kind 1 into the first.</summary>
        public int getRuneHoleIndex(SysItemVo rune)
        {
            return rune.subtype - 1;
        }

        /// <summary>The rune kinds that the piece worn at pos takes (its gem_type); none when nothing is worn there.</summary>
        public List<byte> getCanUseRuneSubType(int pos)
        {
            List<byte> kinds = new List<byte>();
            PGoods equip = Singleton<RoleMode>.Instance.getEquipByPos((uint)pos);
            if (equip != null)
            {
                foreach (int kind in BaseDataMgr.instance.getEquipVo(equip.goodsId).gem_type.GetStringToInt())
                {
                    kinds.Add((byte)kind);
                }
            }
            return kinds;
        }

        /// <summary>What a hole takes (hole 1 to 5: its kind's name), or for hole 0 the kinds that the piece at pos takes.</summary>
        public string getRuneLimitDesc(int pos, int hole)
        {
            if (hole > 0)
            {
                return LanguageManager.GetWord("RuneMode_" + hole);
            }
            List<string> names = getCanUseRuneSubType(pos).ConvertAll(delegate(byte kind)
            {
                return LanguageManager.GetWord("RuneMode_" + kind);
            });
            return string.Join(", ", names.ToArray());
        }

        /// <summary>The free holes of a worn piece (from 0) that take a kind of which the bag holds a rune.</summary>
        public List<byte> getEquipCanInlayHoleList(PGoods equip, List<PGoods> bagRunes)
        {
            List<byte> holes = new List<byte>();
            List<byte> kinds = getCanUseRuneSubType(BaseDataMgr.instance.getEquipVo(equip.goodsId).pos);
            List<int> used = equip.equip[0].gemList.ConvertAll(delegate(uint id)
            {
                return getRuneHoleIndex(BaseDataMgr.instance.getGoodsVo(id));
            });
            foreach (PGoods rune in bagRunes)
            {
                SysItemVo runeVo = BaseDataMgr.instance.getGoodsVo(rune.goodsId);
                byte hole = (byte)getRuneHoleIndex(runeVo);
                if (kinds.Contains((byte)runeVo.subtype) && !used.Contains(hole) && !holes.Contains(hole))
                {
                    holes.Add(hole);
                }
            }
            return holes;
        }

        public bool checkEquipCanInlayRune(PGoods equip, List<PGoods> bagRunes)
        {
            return getEquipCanInlayHoleList(equip, bagRunes).Count > 0;
        }

        /// <summary>The levels of the runes in a worn piece, added up.</summary>
        public int getEquipTotalRuneLv(PGoods equip)
        {
            int total = 0;
            foreach (uint id in equip.equip[0].gemList)
            {
                total += BaseDataMgr.instance.getGoodsVo(id).lvl;
            }
            return total;
        }

        /// <summary>
        /// The bonus a piece's runes add to their stats: 5% for each full 10 levels of its runes,
        /// up to MAX_TOTAL_LV (23 levels give 0.1, 50 and more 0.25).
        /// </summary>
        public float getRuneAttrAddRatio(int totalLv)
        {
            return Math.Min(totalLv, MAX_TOTAL_LV) / 10 * 5 / 100f;
        }

        /// <summary>A rune can be upgraded when it has a next one and the bag holds the runes and the gold it takes.</summary>
        public bool checkRuneCanUp(uint runeId)
        {
            uint targetId;
            if (!BaseDataMgr.instance.getCompositeRelations().TryGetValue(runeId, out targetId))
            {
                return false;
            }
            int needNum = StringUtils.GetArrayStringToInt(BaseDataMgr.instance.getGoodsVo(targetId).formula)[1];
            int needGold = int.Parse(BaseDataMgr.instance.getGoodsVo(runeId).other);
            return Singleton<GoodsMode>.Instance.getGoodsCountInBag(runeId) >= needNum && MeVo.instance.gold >= needGold;
        }

        public bool checkEquipHasRuneCanUp(PGoods equip)
        {
            return equip.equip[0].gemList.Exists(checkRuneCanUp);
        }

        /// <summary>Tells the rune panel that a worn piece's runes changed.</summary>
        public void runeChanged()
        {
            DataUpdate(UPDATE_RUNE);
        }
    }
}
