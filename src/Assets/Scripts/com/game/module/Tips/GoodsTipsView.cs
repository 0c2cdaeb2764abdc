using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.utils;
using Com.Game.Module.Manager;
using Com.Game.Module.Tips;

namespace Assets.Scripts.com.game.module.Tips
{
    /// <summary>
    /// The tips of a goods (not equipment): its icon and its name in the colour of its quality.
    /// </summary>
    public class GoodsTipsView : TipsView<GoodsTipsView>
    {
        private uint goodsId;

        public override string url
        {
            get { return "UI/Tips/GoodsTipsView.assetbundle"; }
        }

        public void openViewByGoodsId(uint goodsId, PopupRule rule, float x, float y)
        {
            this.goodsId = goodsId;
            OpenAt(rule, x, y);
        }

        protected override void HandleAfterOpenView()
        {
            SysItemVo vo = BaseDataMgr.instance.getGoodsVo(goodsId);
            ItemManager.Instance.InitItem(FindChild("item"), goodsId, ItemType.BaseGoods);
            FindInChild<UILabel>("name").text = ColorUtils.GetEquipColor(vo.color, vo.name);
        }
    }
}
