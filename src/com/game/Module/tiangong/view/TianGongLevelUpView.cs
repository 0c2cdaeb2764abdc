/*
 * Popup for leveling the selected entry with consumable items. Init reads TianGongMode's
 * selectTianGongVO, fills the header and exp bar, and clones a hidden template into one
 * TianGongGoodsView per id in TianGongMode.tiangongdan. Update forwards to every row each frame.
 * Rows call useGoodsProessHandler for each local grant and useGoodsHandler with the accumulated
 * total, which sends the level-up request. A model update with code 0x1453 redraws the header from
 * the new data and reloads every row's count from the bag.
 */
namespace com.game.module.tiangong.view
{
    using Com.Game.Module.Tips;
    using com.game.manager;
    using com.game.module.test;
    using com.game.Public.Message;
    using com.game.vo;
    using System.Collections.Generic;
    using UnityEngine;

    public class TianGongLevelUpView : BaseView<TianGongLevelUpView>
    {
        public UILabel lab_tiangongName;
        public Button btn_close;
        public UILabel lab_exp;
        public UIProgressBar bar_exp;
        public GameObject goodsItemViewTemplate;
        public UIGrid grid;
        /// <summary>
        /// Rows in creation order; Update and resetItemNum walk this list, and Destroy empties it.
        /// </summary>
        private List<TianGongGoodsView> goodsViewList = new List<TianGongGoodsView>();
        /// <summary>
        /// Entry being leveled; rows receive the same object and check its level before each press.
        /// </summary>
        private TianGongItemVO vo;

        public override void CloseView()
        {
            base.CloseView();
        }

        public override void Destroy()
        {
            this.goodsViewList.Clear();
        }

        /// <summary>
        /// The row is filled before its handlers are assigned; no press can arrive in between.
        /// </summary>
        private void createItemView(uint goodsId)
        {
            GameObject obj2 = NGUITools.AddChild(this.grid.gameObject, this.goodsItemViewTemplate);
            obj2.SetActive(true);
            TianGongGoodsView view = new TianGongGoodsView();
            view.buildView(obj2);
            view.setInfo(goodsId, this.vo);
            view.useGoodsProessHandler = new UseGoodsProess(this.useGoodsProessHandler);
            view.useGoodsHandler = new UseGoods(this.useGoodsHandler);
            this.goodsViewList.Add(view);
        }

        protected override void HandleAfterOpenView()
        {
        }

        protected override void HandleBeforeCloseView()
        {
        }

        protected override void Init()
        {
            this.btn_close = base.FindInChild<Button>("btn_close");
            this.btn_close.onClick = go => this.CloseView();
            this.lab_tiangongName = base.FindInChild<UILabel>("lab_tiangongName");
            this.lab_exp = base.FindInChild<UILabel>("bar_exp/lab_exp");
            this.bar_exp = base.FindInChild<UIProgressBar>("bar_exp");
            this.goodsItemViewTemplate = base.FindChild("panel/grid/GoodsItemView");
            // The template stays hidden so only its clones show in the grid.
            this.goodsItemViewTemplate.SetActive(false);
            this.grid = base.FindInChild<UIGrid>("panel/grid");
            // setInfo must run before the rows are built, because createItemView passes this.vo to
            // each row.
            this.setInfo(Singleton<TianGongMode>.Instance.selectTianGongVO);
            foreach (uint num in TianGongMode.tiangongdan)
            {
                this.createItemView(num);
            }
            this.grid.Reposition();
        }

        private void resetItemNum()
        {
            foreach (TianGongGoodsView view in this.goodsViewList)
            {
                view.resetNum();
            }
        }

        public override void CancelUpdateHandler()
        {
            Singleton<TianGongMode>.Instance.dataUpdatedWithParam -= new DataUpateHandlerWithParam(this.UpdateTianGongModeHandlerParm);
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<TianGongMode>.Instance.dataUpdatedWithParam += new DataUpateHandlerWithParam(this.UpdateTianGongModeHandlerParm);
        }

        public void setInfo(TianGongItemVO vo)
        {
            this.vo = vo;
            this.lab_tiangongName.text = "lv." + vo.pvo.lvl + " " + vo.tiangongVO.name;
            // The bar shows the exp fraction of the current level, for example 30/120 gives 0.25.
            this.bar_exp.value = ((float) vo.pvo.exp) / ((float) vo.growUpVO.exp);
            this.lab_exp.text = vo.pvo.exp + "/" + vo.growUpVO.exp;
        }

        private void UpdateTianGongModeHandlerParm(object sender, int type, object param)
        {
            // Only code 0x1453 is handled, and its param is read as the updated TianGongItemVO.
            switch (type)
            {
                case 0x1453:
                    this.setInfo(param as TianGongItemVO);
                    this.resetItemNum();
                    break;
            }
        }

        private void useGoodsHandler(TianGongGoodsView view, int allUseNum)
        {
            Debug.Log("同步给后端 使用物品：" + view.sysItemVo.id + " " + allUseNum + "个");
            // A zero total is not sent.
            if (allUseNum > 0)
            {
                Singleton<TianGongControl>.Instance.TiangongLevelUpReq(this.vo.pvo.id, (uint) view.sysItemVo.id, (uint) allUseNum);
            }
        }

        private void useGoodsProessHandler(TianGongGoodsView view, int useNum)
        {
            // Exp is the item's value parsed as an int times the count: a value of "50" with 3
            // items gives 150.
            uint num = (uint) (int.Parse(view.sysItemVo.value) * useNum);
            // This repeats the press-time level limits, because exp added during a hold can raise
            // the level. Clearing btnPressState ends the hold, and the row's next update then
            // reports what was already used.
            if (this.vo.pvo.lvl >= MeVo.instance.Level)
            {
                view.btnPressState = false;
                MessageManager.Show(LanguageManager.GetWord("TianGongLevelUpView_100"));
            }
            else if (this.vo.pvo.lvl >= 100)
            {
                view.btnPressState = false;
                MessageManager.Show(LanguageManager.GetWord("TianGongLevelUpView_200"));
            }
            else
            {
                // Exp is applied locally before the row's counts change, and the header is redrawn
                // from the same vo.
                Singleton<TianGongMode>.Instance.tiangongAddExp(this.vo.pvo.id, num);
                view.updateNum();
                Debug.Log(string.Concat(new object[] { "加经验：", num, "  等级：", this.vo.pvo.lvl, "当前使用数量：", useNum, " 使用总数量：", view.useNum }));
                this.setInfo(this.vo);
            }
        }

        public override void Update()
        {
            // Row hold timing depends on this per-frame call.
            foreach (TianGongGoodsView view in this.goodsViewList)
            {
                view.update();
            }
        }

        public override string url =>
            "UI/TianGong/TangongLevlUp.assetbundle";

        public override bool isDestroy =>
            true;

        public override ViewLayer layerType =>
            ViewLayer.MiddleLayer;
    }
}
