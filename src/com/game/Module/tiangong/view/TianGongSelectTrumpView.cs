namespace com.game.module.tiangong.view
{
    using com.game.module.test;
    using com.game.Public.Message;
    using com.game.vo;
    using Com.Game.Module.Trump;
    using Com.Game.Module.Waiting;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// A picker for setting an artifact in the selected slot or removing it. It lists the player's
    /// artifacts from GetTrumpListByTitle(6) that are eligible.
    /// </summary>
    public class TianGongSelectTrumpView : BaseView<TianGongSelectTrumpView>
    {
        private Button btn_ok;
        private UIGrid grid;
        private GameObject btn_fabao_Template;
        private UISprite img_gou;
        private TianGongSelectTrumpItem currSelectTrump;
        private Dictionary<ulong, TianGongSelectTrumpItem> itemList = new Dictionary<ulong, TianGongSelectTrumpItem>();

        public override void CloseView()
        {
            base.CloseView();
        }

        public override void Destroy()
        {
            this.itemList.Clear();
            this.currSelectTrump = null;
        }

        protected override void HandleAfterOpenView()
        {
        }

        protected override void HandleBeforeCloseView()
        {
        }

        protected override void Init()
        {
            this.FindInChild<Button>("btn_close").onClick = go => this.CloseView();
            this.grid = base.FindInChild<UIGrid>("panel/grid");
            this.btn_fabao_Template = base.FindChild("panel/grid/btn_fabao");
            this.img_gou = base.FindInChild<UISprite>("panel/img_gou");
            this.btn_ok = base.FindInChild<Button>("btn_ok");
            this.btn_ok.onClick = new UIWidgetContainer.VoidDelegate(this.OnSelectOK);
            List<TrumpVo> list = Singleton<TrumpMode>.Instance.GetTrumpListByTitle(6);
            TianGongItemVO selectTianGongVO = Singleton<TianGongMode>.Instance.selectTianGongVO;
            for (int i = 0; i < list.Count; i++)
            {
                TrumpVo vo2 = list[i];
                // Artifacts already set in another slot are skipped. The one in this slot stays in
                // the list so it can be deselected.
                if (Singleton<TianGongMode>.Instance.checkHaveTrump(vo2.trumpId) && ((selectTianGongVO.trumpVO == null) || (selectTianGongVO.trumpVO.trumpId != vo2.trumpId)))
                {
                    continue;
                }
                // Rented artifacts, and artifacts in the default active list from TrumpChoiceMode,
                // are left out.
                if (vo2.pTrump.rentUnixtime > 0)
                {
                    continue;
                }
                if (Singleton<TrumpChoiceMode>.Instance.checkDefActiveListHaveTrump((uint) vo2.Id))
                {
                    continue;
                }
                GameObject obj2 = NGUITools.AddChild(this.grid.gameObject, this.btn_fabao_Template);
                obj2.SetActive(true);
                TrumpContainer view = obj2.transform.FindChild("item").gameObject.AddComponent<TrumpContainer>().initContainer();
                TianGongSelectTrumpItem item = new TianGongSelectTrumpItem(view, vo2, new Action<TianGongSelectTrumpItem>(this.OnSelectItemHandler));
                // The dictionary is keyed by artifact Id, so a repeated Id keeps only the last
                // tile.
                this.itemList[vo2.Id] = item;
            }
            this.grid.Reposition();
            uint trumpId = Singleton<TianGongMode>.Instance.selectTianGongVO.pvo.trumpId;
            // The artifact currently in the slot starts out selected.
            if (this.itemList.ContainsKey(trumpId))
            {
                TianGongSelectTrumpItem item2 = this.itemList[trumpId];
                this.OnSelectItemHandler(item2);
            }
            else
            {
                NGUITools.SetActive(this.img_gou, false);
            }
        }

        private void OnSelectItemHandler(TianGongSelectTrumpItem item)
        {
            if (this.currSelectTrump != null)
            {
                NGUITools.SetActive(this.currSelectTrump.view.highLight, false);
            }
            // Clicking the selected tile again deselects it, which means "remove" when OK is
            // pressed.
            if (this.currSelectTrump == item)
            {
                NGUITools.SetActive(this.img_gou, false);
                this.currSelectTrump = null;
            }
            else
            {
                this.currSelectTrump = item;
                NGUITools.SetActive(this.currSelectTrump.view.highLight, true);
                NGUITools.SetActive(this.img_gou, true);
            }
        }

        private void OnSelectOK(GameObject go)
        {
            byte id = Singleton<TianGongMode>.Instance.selectTianGongVO.pvo.id;
            uint trumpId = Singleton<TianGongMode>.Instance.selectTianGongVO.pvo.trumpId;
            // If nothing changed, the view just closes. Otherwise the waiting overlay blocks input
            // until the server replies to the set or remove request.
            if ((this.currSelectTrump == null) && (trumpId == 0))
            {
                this.CloseView();
            }
            else if ((this.currSelectTrump != null) && (this.currSelectTrump.vo.Id == trumpId))
            {
                this.CloseView();
            }
            else if (this.currSelectTrump != null)
            {
                Singleton<WaitingView>.Instance.OpenView();
                Singleton<TianGongControl>.Instance.TiangongInlayTrump(id, TrumpVo.long2int(this.currSelectTrump.vo.Id));
            }
            else if (trumpId != 0)
            {
                Singleton<WaitingView>.Instance.OpenView();
                Singleton<TianGongControl>.Instance.TiangongRemoveTrump(id);
            }
        }

        public override void Update()
        {
            if ((this.img_gou != null) && (this.currSelectTrump != null))
            {
                // The check mark follows the selected tile every frame, because the grid can
                // scroll.
                this.img_gou.transform.position = this.currSelectTrump.view.transform.position;
            }
        }

        public override string url =>
            "UI/TianGong/TianGongSelectTrumpView.assetbundle";

        public override bool isDestroy =>
            true;

        public override ViewLayer layerType =>
            ViewLayer.MiddleLayer;
    }
}
