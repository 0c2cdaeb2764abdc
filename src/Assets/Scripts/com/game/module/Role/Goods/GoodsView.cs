/*
 * Fills the bag grid from GoodsMode's goods in every category and tracks one chosen stack. It
 * refreshes on open and again whenever GoodsMode raises UPDATE_GOODS, so the grid and the chosen
 * stack's "name xcount" label stay current. The sell button opens GoodsSellView only once a stack
 * is chosen.
 */
using System.Collections.Generic;
using com.game.manager;
using com.game.module.test;
using com.game.Public.Message;
using Com.Game.Module.Role;
using PCustomDataType;
using UnityEngine;

namespace Assets.Scripts.com.game.module.Role.Goods
{
    /// <summary>
    /// The bag: the goods of GoodsMode in a grid (child "grid/{n}", from 1), the stack chosen by a
    /// tap (currentGoods, named under "info/name") and the sell button that opens the sell dialog
    /// on it. The grid follows the bag as the server changes it.
    /// </summary>
    public class GoodsView : BaseView<GoodsView>
    {
        /// <summary>
        /// How many grid slots the last refresh turned on. The next refresh uses it to hide the
        /// leftovers. For example, if 5 were shown and the bag now holds 3, slots grid/4 and grid/5
        /// are deactivated.
        /// </summary>
        private int shownCount;

        public PGoods currentGoods { get; private set; }

        public override string url
        {
            get { return "UI/Bag/GoodsView.assetbundle"; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        protected override void Init()
        {
            shownCount = 0;
            currentGoods = null;
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
            FindInChild<Button>("btn_sell").onClick = onSellClick;
        }

        protected override void HandleAfterOpenView()
        {
            refresh();
        }

        public override void RegisterUpdateHandler()
        {
            // Paired with CancelUpdateHandler. Both must name the same DataUpdated method so the
            // handler is really removed.
            Singleton<GoodsMode>.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<GoodsMode>.Instance.dataUpdated -= DataUpdated;
        }

        public override void DataUpdated(object sender, int code)
        {
            if (code == Singleton<GoodsMode>.Instance.UPDATE_GOODS)
            {
                refresh();
            }
        }

        private void refresh()
        {
            List<PGoods> goodsList = Singleton<GoodsMode>.Instance.GetPGoodsByCategory(GoodsMode.BagCategory.All);
            for (int i = 0; i < goodsList.Count; i++)
            {
                // Grid children are numbered from 1, so list index i goes to child "grid/(i+1)".
                // AddMissingComponent reuses an ItemContainer already on the slot instead of
                // adding a second one.
                ItemContainer slot = FindChild("grid/" + (i + 1)).AddMissingComponent<ItemContainer>().initContainer();
                slot.gameObject.SetActive(true);
                slot.setTipsActive(false);
                slot.setGoods(goodsList[i].goodsId, goodsList[i].id);
                slot.updateGoodsSprite();
                slot.onClick = onGoodsClick;
            }
            // Hides only the slots between the new count and the old one. Slots beyond the old
            // count were never turned on.
            for (int i = goodsList.Count; i < shownCount; i++)
            {
                FindChild("grid/" + (i + 1)).SetActive(false);
            }
            shownCount = goodsList.Count;
            // Looks the chosen stack up again by its id, so the label shows the server's new
            // count. If the lookup gives null, choose clears the label and the selection.
            if (currentGoods != null)
            {
                choose(Singleton<GoodsMode>.Instance.GetPGoodsById(currentGoods.id));
            }
        }

        private void onGoodsClick(GameObject go)
        {
            // The slot's Id is the stack id that setGoods gave it during refresh.
            choose(Singleton<GoodsMode>.Instance.GetPGoodsById(go.GetComponent<ItemContainer>().Id));
        }

        private void choose(PGoods goods)
        {
            currentGoods = goods;
            FindInChild<UILabel>("info/name").text = goods == null ? string.Empty
                : BaseDataMgr.instance.getGoodsVo(goods.goodsId).name + " x" + goods.count;
        }

        private void onSellClick(GameObject go)
        {
            if (currentGoods == null)
            {
                // Nothing is chosen, so a message is shown and the sell dialog stays closed.
                MessageManager.Show(LanguageManager.GetWord("GoodsView_100"));
                return;
            }
            Singleton<GoodsSellView>.Instance.OpenView();
        }
    }
}
