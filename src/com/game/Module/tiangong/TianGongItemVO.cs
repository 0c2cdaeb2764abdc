using com.game.data;
using com.game.manager;
using com.game.module.test;
using com.game.vo;
using Com.Game.Module.Trump;
using PCustomDataType;

namespace com.game.module.tiangong
{
    /// <summary>
    /// One TianGong slot: the server's data (pvo), its config row (tiangongVO), the row of its level
    /// (growUpVO) and the player's pet set in it (trumpVO, null for none).
    /// </summary>
    public class TianGongItemVO
    {
        public PTianGong pvo;

        public TianGongItemVO(PTianGong pvo)
        {
            this.pvo = pvo;
        }

        public SysTianGongVo tiangongVO
        {
            get { return BaseDataMgr.instance.GetDataById<SysTianGongVo>(pvo.id); }
        }

        public SysTianGongGrowUpVo growUpVO
        {
            get { return BaseDataMgr.instance.GetDataById<SysTianGongGrowUpVo>(pvo.lvl); }
        }

        public TrumpVo trumpVO
        {
            get { return pvo.trumpId == 0 ? null : Singleton<TrumpMode>.Instance.GetTrumpById(pvo.trumpId); }
        }
    }
}
