/*
 * Shows the soul stone of one pet in a window: show keeps the pet id and opens the view, and once
 * it is open HandleAfterOpenView reads the pet's table data and the player's own copy of that pet.
 * It then fills in the stone's icon and name, and the bag count over the stones the next star
 * needs.
 */
using com.game.data;
using com.game.manager;
using com.game.module.test;
using Com.Game.Module.Role;
using com.game.vo;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The soul stone of a pet (what its stars cost): its icon and name, and how many the bag holds
    /// of those the next star needs.
    /// </summary>
    public class TrumpSourceView : BaseView<TrumpSourceView>
    {
        private uint trumpId;

        public override string url
        {
            get { return "UI/Trump/TrumpSourceView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.HighLayer; }
        }

        public void show(uint trumpId)
        {
            // Stored before OpenView, because HandleAfterOpenView reads it once the view is open.
            this.trumpId = trumpId;
            OpenView();
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            SysTrumpVo trump = BaseDataMgr.instance.GetSysTrump(trumpId);
            TrumpVo vo = Singleton<TrumpMode>.Instance.GetTrumpByTrumpId(trumpId);
            ItemContainer stone = FindChild("item").AddMissingComponent<ItemContainer>().initContainer();
            stone.setGoods((uint)trump.soul_id, 0, true);
            stone.updateGoodsSprite();
            SysItemVo item = BaseDataMgr.instance.getGoodsVo((uint)trump.soul_id);
            FindInChild<UILabel>("name").text = item == null ? string.Empty : item.name;
            // A pet the player does not hold needs 0 stones, so with 5 in the bag the label reads
            // "5/0".
            int need = vo == null ? 0 : TrumpLogic.GetNeedStone(trump.id, vo.pTrump.star, true);
            FindInChild<UILabel>("count").text = Singleton<GoodsMode>.Instance.getGoodsCountInBag((uint)trump.soul_id) + "/" + need;
        }
    }
}
