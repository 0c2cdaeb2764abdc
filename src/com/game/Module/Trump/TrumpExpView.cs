/*
 * Runs the screen where the player spends experience goods on trumps: one TrumpExpItem row per
 * owned trump, beside a grid of the configured experience goods. Opening builds both lists and
 * preselects goods, either the one whose id was passed to Show or the first with a nonzero count.
 * Rows call UseExp, which checks the selected goods against a local count, starts the row's
 * animation and records each use in operateDic. Nothing is sent while the screen is open; closing
 * sends one request per trump and goods pair and then clears both dictionaries.
 */
using System;
using System.Collections.Generic;
using com.game.consts;
using com.game.data;
using com.game.module.test;
using UnityEngine;
using com.game.vo;
using PCustomDataType;
using com.game.Public.Message;
using com.game.manager;
using com.game;
using Assets.Scripts.com.game.module.Tips;
using Com.Game.Module.Role;
using Com.Game.Module.Manager;
using Com.Game.Module.Tips;
using com.game.module.Guide;

namespace Com.Game.Module.Trump
{
    class TrumpExpView : BaseView<TrumpExpView>
    {
        /// <summary>
        /// 蛮牛装备列表
        /// </summary>
        private UIGrid trumpGrid;
        /// <summary>
        /// 物品列表
        /// </summary>
        private UIGrid goodsGrid;
        /// <summary>
        /// Public so rows can read its position to tell a hold from a drag.
        /// </summary>
        public UIScrollView trumpScrollView;
        public UIScrollView goodsScrollView;
        private List<TrumpExpItem> trumpUiList;
        private List<ItemContainer> goodsList;
        private GameObject trumpGridItemBase;
        private GameObject goodsGridItemBase;
        /// <summary>
        /// 描述
        /// </summary>
        private UILabel descLabel;
        public Button btnClose;

        /// <summary>
        /// Id passed to Show; compared with goods ids when opened with BY_GOODSID.
        /// </summary>
        private uint idData;
        /// <summary>
        /// Goods picked in the grid, which UseExp spends from; set back to null after committing on
        /// close.
        /// </summary>
        private ItemContainer curItemContianer = null;
        private uint curTrumpId = 0;
        /// <summary>
        /// 玩家拥有的该物品数量
        /// </summary>
        Dictionary<uint, uint> ownGoodsDic = new Dictionary<uint, uint>();
        /// <summary>
        /// Uses waiting to be sent, keyed "trumpId_goodsId" with the number used;
        /// CommitModifyToServer splits the key on '_' to get both ids back.
        /// </summary>
        Dictionary<String, uint> operateDic = new Dictionary<String, uint>();

        private TrumpExpViewOpenType openType;
        public override string url
        {
            get { return "UI/Trump/TrumpExp.assetbundle"; }
        }
        public override ViewLayer layerType
        {
            get { return ViewLayer.HighLayer; }
        }
        public override ViewType viewType
        {
            get { return ViewType.CityView; }
        }
        public override bool IsFullUI
        {
            get { return false; }
        }

        public override bool waiting
        {
            get
            {
                return true;
            }
        }

        public override bool isDestroy
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Finds both scroll views and grids; each grid's child "0" is the template cloned for
        /// extra entries and is hidden until used. After a grid repositions, its scroll view
        /// resets.
        /// </summary>
        protected override void Init()
        {
            // ownGoodsDic holds the goods counts shown to the player, lowered locally on each use
            // because nothing is sent until the view closes.
            ownGoodsDic = new Dictionary<uint, uint>();
            operateDic = new Dictionary<string, uint>();
            trumpScrollView = FindInChild<UIScrollView>("window/TrumpsScrollView");
            trumpGrid = FindInChild<UIGrid>("window/TrumpsScrollView/Grid");
            trumpGrid.onReposition = (trumpGrid.onReposition + trumpScrollView.ResetPosition);
            goodsScrollView = FindInChild<UIScrollView>("window/GoodsScrollView");
            goodsGrid = FindInChild<UIGrid>("window/GoodsScrollView/Grid");
            goodsGrid.onReposition = (goodsGrid.onReposition + goodsScrollView.ResetPosition);
            trumpUiList = new List<TrumpExpItem>();
            trumpGridItemBase = trumpGrid.transform.Find("0").gameObject;
            trumpGridItemBase.SetActive(false);
            goodsList = new List<ItemContainer>();
            goodsGridItemBase = goodsGrid.transform.Find("0").gameObject;
            goodsGridItemBase.SetActive(false);
            descLabel = FindInChild<UILabel>("window/desc");
            descLabel.text = LanguageManager.GetWord("TrumpExpView_100");
            btnClose = this.FindInChild<Button>("window/btn_close");
            btnClose.onClick = OnCloseClick;
        }

        /// <summary>
        /// Stores what to preselect and opens; the lists are built later in HandleAfterOpenView.
        /// </summary>
        public void Show(uint id, TrumpExpViewOpenType openType = TrumpExpViewOpenType.BY_GOODSID)
        {
            this.openType = openType;
            this.idData = id;
            OpenView();
        }
        private void SetTrumpList()
        {
            // Makes one row per trump in TrumpMode, reusing the grid child named by its index or
            // cloning the template, and wraps each in a new TrumpExpItem. A null trump list leaves
            // the grid as it was.
            trumpUiList.Clear();
            List<TrumpVo> initTrumps = TrumpMode.Instance.AllTrumps;
            if (initTrumps == null) return;
            int curCount = trumpUiList.Count;
            int initCount = initTrumps.Count;
            for (int a = 0; a < initCount; a++)
			{
                GameObject trumpExpGameObejct = trumpGrid.gameObject.FindChild(a.ToString());
                if (trumpExpGameObejct == null)
                {
                    trumpExpGameObejct = NGUITools.AddChild(trumpGrid.gameObject, trumpGridItemBase);
                    trumpExpGameObejct.name = a.ToString();
                    trumpExpGameObejct.transform.localPosition = Vector3.zero;
                    trumpExpGameObejct.transform.localRotation = Quaternion.identity;
                    trumpExpGameObejct.transform.localScale = Vector3.one;
                }
                trumpExpGameObejct.SetActive(true);
                TrumpExpItem trumpUI = new TrumpExpItem();
                trumpUI.Init(trumpExpGameObejct);
                trumpUiList.Add(trumpUI);
            }
            trumpGrid.sorted = false;
            trumpGrid.Reposition();

            // guideButton ends up as the first row's button.
            guideButton = null;
            for (int a = 0; a < initTrumps.Count; a++)
            {
                if (a < initCount)
                {
                    trumpUiList[a].SetTrumpInfo(initTrumps[a]);
                    if (null == guideButton)
                    {
                        guideButton = trumpUiList[a].btnFabao;
                    }
                }
                else
                {
                    trumpUiList[a].trumpExpGameObejct.SetActive(false);
                }
            }
        }

        private void SetGoodsList()
        {
            // Builds a slot for each configured experience good in the same way, showing the bag
            // count. Dictionary.Add throws on a key already present, so this relies on ownGoodsDic
            // being emptied on close and on the configured ids being distinct.
            goodsList.Clear();
            List<SysItemVo> sysGoods = TrumpLogic.SysTrumpExpGoods;
            for (int a = 0; a < sysGoods.Count; a++)
            {
                uint goodsId = (uint)sysGoods[a].id;
                GameObject holder = goodsGrid.FindChild(a.ToString());
                if (holder == null)
                {
                    holder = NGUITools.AddChild(goodsGrid.gameObject, goodsGridItemBase);
                    holder.name = a.ToString();
                    holder.transform.localPosition = Vector3.zero;
                    holder.transform.localRotation = Quaternion.identity;
                    holder.transform.localScale = Vector3.one;
                }
                holder.SetActive(true);
                // Holding a slot shows tips and releasing hides them; a plain click selects it.
                SimpleRepeatButton repeatBtn = NGUITools.AddMissingComponent<SimpleRepeatButton>(holder);
                repeatBtn.onRepeatPress = onGoodsPress;
                repeatBtn.onRelease = onGoodsRelease;
                ItemContainer goods = NGUITools.AddMissingComponent<ItemContainer>(holder).initContainer();
                goods.setTipsActive(false);
                goods.setGoods(goodsId, 0, true);
                goods.updateGoodsSprite();
                goods.highLight = null;
                goods.onClick = onGoodsClick;
                uint count = (uint)Singleton<GoodsMode>.Instance.getGoodsCountInBag(goodsId);
                goods.setItemCount(count, false, true);
                goodsList.Add(goods);
                ownGoodsDic.Add(goodsId, count);
            }
            goodsGrid.sorted = false;
            goodsGrid.Reposition();
        }
        public void UseExp( TrumpExpItem expItem, TrumpVo trumpVo)
        {
            // With no goods selected, or none left in the local count, the row's sequence ends and
            // a message is shown.
            if (curItemContianer == null || ownGoodsDic[curItemContianer.GoodsId] <= 0)
            {
                expItem.expUseFinished();
                MessageManager.Show(LanguageManager.GetWord("TrumpExpView_200"));
                return;
            }
            // A returned 1 means one item was used, so the local count drops by one, the pair's
            // pending count rises and the slot's number is redrawn; a 0 (trump capped at the
            // player's level) changes nothing here.
            int returnValue = expItem.CheckUseExp(System.Convert.ToInt32(curItemContianer.ItemVo.value));
            if (returnValue > 0)
            {
                ownGoodsDic[curItemContianer.GoodsId] -= (uint)returnValue;
                // Example: trump 12 with goods 3005 gives key "12_3005"; three uses leave 3 under
                // it.
                string key = trumpVo.Id + "_" + curItemContianer.GoodsId;
                if (operateDic.ContainsKey(key))
                {
                    operateDic[key] += (uint)returnValue;
                }
                else
                {
                    operateDic.Add(key, (uint)returnValue);
                }
                curItemContianer.setItemCount(ownGoodsDic[curItemContianer.GoodsId], false, true);
            }
        }
        private void OnCloseClick(GameObject obj)
        {
            CloseView();
        }

        protected override void HandleAfterOpenView()
        {
            // Builds both lists, then selects goods: with BY_GOODSID, the slot whose id equals
            // idData; if nothing got selected (BY_NONE, BY_TRUMPID or no match), the first slot
            // with items in the bag.
            SetTrumpList();
            SetGoodsList();
            int a = 0;
            switch (openType)
            {
                case TrumpExpViewOpenType.BY_NONE: break;
                case TrumpExpViewOpenType.BY_GOODSID:
                    for (a = 0; a < goodsList.Count; a++)
                    {
                        if (goodsList[a].GoodsId == idData)
                        {
                            onGoodsClick(goodsList[a].gameObject);
                        }
                    }
                    break;
                case TrumpExpViewOpenType.BY_TRUMPID:
                    break;
            }

            if (curItemContianer == null)
            {
                for (a = 0; a < goodsList.Count; a++)
                {
                    if (goodsList[a].itemCount() > 0)
                    {
                        onGoodsClick(goodsList[a].gameObject);
                        break;
                    }
                }
            }
        }
        protected override void HandleBeforeCloseView()
        {
            // Pending uses are sent before the dictionaries are cleared, so the next opening
            // starts empty without dropping this session's uses.
            CommitModifyToServer();
            ownGoodsDic.Clear();
            operateDic.Clear();
        }
        public override void Destroy()
        {
            trumpUiList.Clear();
            goodsList.Clear();
        }
        private void CommitModifyToServer()
        {
            // One SendUseTrumpExpItem per key, with its two ids and its count cast to ushort.
            foreach (String key in operateDic.Keys)
            {
                string[] plot = key.Split(new char[] { '_' });
                Singleton<TrumpControl>.Instance.SendUseTrumpExpItem(1, uint.Parse(plot[0]), uint.Parse(plot[1]), (ushort)operateDic[key]);
            }
            curItemContianer = null;
        }

        #region

        private void onGoodsClick(GameObject go)
        {
            GameObject target;
            // Turns on only the clicked slot's highlight and makes it the current goods; all other
            // highlights are turned off.
            for (int a = 0; a < goodsList.Count; a++)
            {
                target = NGUITools.FindChild(goodsList[a].gameObject, ItemContainer.IC_HIGHTLIGHT);
                if (goodsList[a].gameObject == go)
                {
                    target.SetActive(true);
                    curItemContianer = goodsList[a].GetComponent<ItemContainer>();
                }
                else
                {
                    target.SetActive(false);
                }
            }
        }
        private void onGoodsPress(GameObject go, object data)
        {
            // Tips open for the currently selected goods at its slot's position; with no selection
            // nothing opens.
            if (curItemContianer == null) return;
            GoodsTipsView.Instance.openViewByGoodsId(curItemContianer.GoodsId, PopupRule.NORMAL, curItemContianer.transform.position.x,
                curItemContianer.transform.position.y);
        }
        private void onGoodsRelease(GameObject go, object data)
        {
            GoodsTipsView.Instance.CloseView();
        }
        #endregion

        public override void RegisterUpdateHandler()
        {
            
        }

        public override void CancelUpdateHandler()
        {
            
        }

        public void disableTrumpScroll(bool value)
        {
            // Rows pass true while experience is animating so the list cannot be dragged, and
            // false when done.
            trumpScrollView.enabled = !value;
        }
    }
}
