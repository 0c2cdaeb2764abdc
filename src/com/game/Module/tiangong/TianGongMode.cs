using System.Collections.Generic;
using com.game.module.test;
using com.game.vo;
using PCustomDataType;

namespace com.game.module.tiangong
{
    /// <summary>
    /// The TianGong slots: each holds one pet and gives a share of its stats, more as the slot's
    /// level rises with pills (tiangongdan). The suits of pets set in slots give more.
    /// </summary>
    public class TianGongMode : BaseMode<TianGongMode>
    {
        /// <summary>The slots came (44.1).</summary>
        public const int UPDATE_LIST = 1;
        /// <summary>A slot changed (its pet or level); DataUpdateWithParam(UPDATE_LEVEL, slot) too for a level.</summary>
        public const int UPDATE_SLOT = 2;
        /// <summary>The DataUpdateWithParam code of a slot whose level the server set, with the slot.</summary>
        public const int UPDATE_LEVEL = 0x1453;

        /// <summary>The pills that raise a slot's level (goods ids; the item's value is its exp).</summary>
        public static readonly uint[] tiangongdan = { 140001, 140002 };

        public List<TianGongItemVO> tiangongList = new List<TianGongItemVO>();

        /// <summary>The slot the player chose in the TianGong screen.</summary>
        public TianGongItemVO selectTianGongVO;

        public void SetTianGongList(List<PTianGong> list)
        {
            tiangongList = list.ConvertAll(p => new TianGongItemVO(p));
            if (selectTianGongVO != null)
            {
                selectTianGongVO = GetTianGong(selectTianGongVO.pvo.id);
            }
            DataUpdate(UPDATE_LIST);
        }

        /// <summary>Puts the server's data of a slot in place and tells the views.</summary>
        public TianGongItemVO UpdateTianGong(PTianGong pvo)
        {
            TianGongItemVO vo = GetTianGong(pvo.id);
            if (vo == null)
            {
                vo = new TianGongItemVO(pvo);
                tiangongList.Add(vo);
            }
            vo.pvo = pvo;
            DataUpdate(UPDATE_SLOT);
            return vo;
        }

        public TianGongItemVO GetTianGong(byte id)
        {
            return tiangongList.Find(vo => vo.pvo.id == id);
        }

        /// <summary>True when a pet of config id trumpId is set in a slot.</summary>
        public bool checkHaveTrump(uint trumpId)
        {
            return GetHaveTrump(trumpId) != null;
        }

        /// <summary>The pet of config id trumpId set in a slot, or null.</summary>
        public TrumpVo GetHaveTrump(uint trumpId)
        {
            foreach (TianGongItemVO vo in tiangongList)
            {
                TrumpVo trump = vo.trumpVO;
                if (trump != null && trump.trumpId == trumpId)
                {
                    return trump;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds exp to slot id at once, before the server's answer: each full level's exp raises
        /// its level, e.g. 30 of 100 plus 80 gives the next level with 10.
        /// </summary>
        public void tiangongAddExp(byte id, uint exp)
        {
            TianGongItemVO vo = GetTianGong(id);
            if (vo == null)
            {
                return;
            }
            vo.pvo.exp += exp;
            while (vo.growUpVO != null && vo.growUpVO.exp > 0 && vo.pvo.exp >= vo.growUpVO.exp)
            {
                vo.pvo.exp -= (uint)vo.growUpVO.exp;
                vo.pvo.lvl++;
            }
        }
    }
}
