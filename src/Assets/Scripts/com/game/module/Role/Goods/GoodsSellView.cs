/*
 * Sell dialog for the bag stack held in Singleton<GoodsView>.Instance.currentGoods. Init finds the
 * widgets and wires the buttons. HandleAfterOpenView fills in the name, held count, unit price and
 * icon, then resets the quantity to 1. The all, add and subtract buttons change currentSellCount,
 * and each change goes through updateSellCount to redraw the "count/held" label and the total
 * price. Sell sends the stack's instance id and the chosen count to the server as message 5,5,
 * opens the waiting view and closes this dialog.
 */
namespace Assets.Scripts.com.game.module.Role.Goods
{
    using global::com.game;
    using global::com.game.data;
    using global::com.game.manager;
    using global::com.game.module.test;
    using Com.Game.Module.Role;
    using Com.Game.Module.Waiting;
    using Proto;
	using UnityEngine;

	public class GoodsSellView : BaseView<GoodsSellView>
	{
        private Button closeButton;
        private UILabel lblGoodsName;
        private UILabel lblGoodsCount;
        private UILabel lblSellCount;
        private UILabel lblPrice;
        private Button btnSubtract;
        private Button btnAdd;
        private Button btnAll;
        private UILabel lblSellTotal;
        private Button btnSell;

        private ItemContainer iconContainer;

        /// <summary>
        /// Quantity to sell. The buttons keep it between 1 and the held count, and showGoodsDetail
        /// resets it to 1 each time the dialog opens on a stack.
        /// </summary>
        private ushort currentSellCount = 1;

        public override string url
        {
            get
            {
                return "UI/Bag/GoodsSellView.assetbundle";
            }
        }
        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.MiddleLayer;
            }
        }
        public override bool isDestroy
        {
            get
            {
                return true;
            }
        }

        protected override void Init()
        {
            // Only the close button is null-checked. The other widgets found below are used
            // directly, so a renamed child path in the prefab fails at its first use.
            closeButton = FindInChild<Button>("btn_close");
            if (closeButton != null)
            {
                closeButton.onClick += CloseView;
            }
            // A click on the background also closes the dialog.
            FindInChild<UIWidgetContainer>("background/background").onClick += CloseView;

            lblGoodsName = FindInChild<UILabel>("background/lblGoodsName");
            lblGoodsCount = FindInChild<UILabel>("background/lblGoodsCount");
            lblSellCount = FindInChild<UILabel>("sell_count/Label");
            lblPrice = FindInChild<UILabel>("background/price/lblPrice");
            btnSubtract = FindInChild<Button>("btn_subtract");
            btnAdd = FindInChild<Button>("btn_add");
            btnAll = FindInChild<Button>("btn_all");
            lblSellTotal = FindInChild<UILabel>("background/lblSellTotal");
            btnSell = FindInChild<Button>("btn_sell");

            GameObject iconGo = FindInChild<Transform>("background/sprite_icon").gameObject;
            // AddMissingComponent reuses an ItemContainer already on the icon object or adds one.
            // initContainer must run here, before showGoodsDetail calls setGoods on it.
            iconContainer = NGUITools.AddMissingComponent<ItemContainer>(iconGo);
            iconContainer.initContainer();

            btnAll.onClick += onAllClicked;
            btnAdd.onClick += onAddSellValueClicked;
            btnSubtract.onClick += onSubtractSellValueClicked;
            btnSell.onClick += onSellClicked;
        }

        private void onAllClicked(GameObject go)
        {
            // Selects the whole stack. For example, a stack of 12 sets the quantity to 12.
            currentSellCount = Singleton<GoodsView>.Instance.currentGoods.count;
            updateSellCount();
        }

        private void CloseView(GameObject go)
        {
            CloseView();
        }

        private void onAddSellValueClicked(GameObject go)
        {
            ushort maxGoodsCount = Singleton<GoodsView>.Instance.currentGoods.count;
            currentSellCount++;
            // Clamps the quantity to the held count. With 5 held, 5 becomes 6 and is then set back
            // to 5.
            currentSellCount = currentSellCount > maxGoodsCount ? maxGoodsCount : currentSellCount;
            updateSellCount();

        }

        private void onSubtractSellValueClicked(GameObject go)
        {
            ushort currentBreviaryCount = Singleton<GoodsView>.Instance.currentGoods.count;

            currentSellCount--;

            // Keeps the minimum at 1. Decrementing from 1 gives 0, which is replaced by 1.
            currentSellCount = currentSellCount <= 0 ? (ushort)1 : currentSellCount;
            updateSellCount();

        }

        /// <summary>
        /// 销售
        /// </summary>
        /// <param name="go"></param>
        private void onSellClicked(GameObject go)
        {
            // Checked again at send time, because the stack count may have dropped since the
            // quantity was chosen.
            if (currentSellCount == 0 || currentSellCount > Singleton<GoodsView>.Instance.currentGoods.count)
                return;

            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // The payload is the stack's instance id (id, not the template goodsId) and the
            // quantity. The 5,5 pair passed to send selects the server handler.
            Module_5.write_5_5(ms, Singleton<GoodsView>.Instance.currentGoods.id, currentSellCount);
            AppNet.gameNet.send(ms, 5, 5);

            // The waiting view is queued against the sell button before this dialog closes itself.
            Singleton<WaitingView>.Instance.DelayOpenView(btnSell);
            this.CloseView();

        }

        public void updateSellCount()
        {
            // 有多种方式打开该界面，因此单独写有时会出现控件丢失
            if (lblSellCount == null)
                return;

            // Shows the chosen amount over the held count, for example "3/10". The total below is
            // quantity times the template price, for example 3 × 25 = 75.
            lblSellCount.text = string.Format("{0}/{1}", currentSellCount, Singleton<GoodsView>.Instance.currentGoods.count.ToString());
            SysItemVo goodsInfo = BaseDataMgr.instance.GetDataById<SysItemVo>(Singleton<GoodsView>.Instance.currentGoods.goodsId);
            lblSellTotal.text = (currentSellCount * goodsInfo.price).ToString();

        }

        protected override void HandleAfterOpenView()
        {
            base.HandleAfterOpenView();
            PCustomDataType.PGoods goods = Singleton<GoodsView>.Instance.currentGoods;
            // The detail labels and icon are filled only when a stack is selected.
            if (goods != null)
            {
                showGoodsDetail(goods);
            }
            updateSellCount();

        }

        private void showGoodsDetail(PCustomDataType.PGoods goods)
        {
            SysItemVo goodsInfo = BaseDataMgr.instance.GetDataById<SysItemVo>(goods.goodsId);
            lblGoodsName.text = goodsInfo.name;
            // The held count is wrapped in an NGUI colour tag and placed between two localized
            // strings.
            lblGoodsCount.text = LanguageManager.GetWord("GoodsSellView_100") + string.Format("[03cc04]{0}[-]", goods.count.ToString()) + LanguageManager.GetWord("GoodsSellView_200");
            lblPrice.text = goodsInfo.price.ToString();

            // 设置icon            
            iconContainer.setGoods((uint)goodsInfo.id, Singleton<GoodsView>.Instance.currentGoods.id, true);
            // setGoods must come first so the sprite is redrawn for the new template.
            iconContainer.updateGoodsSprite();
            currentSellCount = 1;
            updateSellCount();
        }
    }
}
