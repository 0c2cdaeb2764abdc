using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.module.test;
using com.game.utils;
using com.game.vo;
using Com.Game.Module.Role;
using PCustomDataType;

namespace Assets.Scripts.com.game.module.Alchemy
{
    /// <summary>
    /// The forge's state: its red dot, lit while a worn piece can be enhanced with the crystals
    /// and gold at hand.
    /// </summary>
    public class AlchemyMode : BaseMode<AlchemyMode>
    {
        /// <summary>Set when the bag changed in a way that may change the forge's red dot.</summary>
        public bool NeedReCheckTips = true;

        private bool isShowTips;

        public override bool ShowTips
        {
            get
            {
                if (NeedReCheckTips)
                {
                    isShowTips = Singleton<RoleMode>.Instance.equipList.Exists(canStren);
                    NeedReCheckTips = false;
                }
                return isShowTips;
            }
        }

        /// <summary>True for a worn piece below its top enhance level whose next level's crystals and gold are at hand.</summary>
        private bool canStren(PGoods equip)
        {
            SysEquipVo equipVo = BaseDataMgr.instance.getEquipVo(equip.goodsId);
            if (equipVo == null || equipVo.pos >= GoodsConst.POS_GOD || equip.equip[0].stren >= equipVo.max_stren)
            {
                return false;
            }
            SysStrenthVo next = BaseDataMgr.instance.GetDataById<SysStrenthVo>((uint)equip.equip[0].stren + 1);
            return next != null
                && Singleton<GoodsMode>.Instance.getGoodsCountInBag(GoodsConst.STREN_GOODS_ID) >= next.solid.GetStringToInt()[equipVo.pos - 1]
                && MeVo.instance.gold >= next.silver.GetStringToInt()[equipVo.pos - 1];
        }
    }
}
