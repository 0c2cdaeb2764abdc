/*
 * Shows one exchange shop at a time in six fixed slots. OpenViewForPvP or OpenViewForTower records
 * the shop type, the point icon and the cached point total. After opening, the view hides every
 * slot and requests the list and point total for that type. ExchangeMode's DataUpdate events then
 * redraw either the slots whose pos appears in the list or the point header. A slot's exchange
 * button sends the shop type and the slot number, read from the slot object's name, to
 * ExchangeControl.
 */
using System.Collections.Generic;
using com.game.module.test;
using UnityEngine;
using com.game.consts;
using Com.Game.Module.Manager;
using System;
using PCustomDataType;
using com.game.manager;
using com.game.utils;

namespace Com.Game.Module.Exchange
{
    public class ExchangeView : BaseView<ExchangeView>
    {
        /// <summary>
        /// Slot roots items/1 to items/6. Index i holds slot i + 1, so a PExchange with pos p is
        /// drawn in itemsList[p - 1], and pos must be 1 to 6.
        /// </summary>
        private List<GameObject> itemsList;

        /// <summary>
        /// Item icon objects inside the same six slots, indexed the same way as itemsList.
        /// </summary>
        private List<GameObject> items;

        private byte openType;

        /// <summary>
        /// Point total of the open shop; SetItemInfo compares each price with it to choose the
        /// price color.
        /// </summary>
        private uint leftPoint;

        private string PvPpointIcon = "1_jf";   //pvp积分、勇冠积分
        private string TowerPointIcon = "score";   //爬塔积分
        private string PointIcon = string.Empty;

        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.HighLayer;
            }
        }

        public override bool IsFullUI
        {
            get
            {
                return false;
            }
        }

        public override bool isDestroy
        {
            get
            {
                return false;
            }
        }

        public override string url
        {
            get
            {
                return "UI/Exchange/ExchangeView.assetbundle";
            }
        }

        protected override void Init()
        {
            itemsList = new List<GameObject>();
            itemsList.Add(FindChild("items/1"));
            itemsList.Add(FindChild("items/2"));
            itemsList.Add(FindChild("items/3"));
            itemsList.Add(FindChild("items/4"));
            itemsList.Add(FindChild("items/5"));
            itemsList.Add(FindChild("items/6"));

            items = new List<GameObject>();
            items.Add(FindChild("items/1/item"));
            items.Add(FindChild("items/2/item"));
            items.Add(FindChild("items/3/item"));
            items.Add(FindChild("items/4/item"));
            items.Add(FindChild("items/5/item"));
            items.Add(FindChild("items/6/item"));

            // OnExchangeClick reads the slot number from the button's parent name, so the slots
            // must keep the names 1 to 6.
            itemsList[0].FindInChild<Button>("btn_exchange").onClick += OnExchangeClick;
            itemsList[1].FindInChild<Button>("btn_exchange").onClick += OnExchangeClick;
            itemsList[2].FindInChild<Button>("btn_exchange").onClick += OnExchangeClick;
            itemsList[3].FindInChild<Button>("btn_exchange").onClick += OnExchangeClick;
            itemsList[4].FindInChild<Button>("btn_exchange").onClick += OnExchangeClick;
            itemsList[5].FindInChild<Button>("btn_exchange").onClick += OnExchangeClick;

            itemsList[0].FindInChild<Button>("item").onClick += OnItemClick;
            itemsList[1].FindInChild<Button>("item").onClick += OnItemClick;
            itemsList[2].FindInChild<Button>("item").onClick += OnItemClick;
            itemsList[3].FindInChild<Button>("item").onClick += OnItemClick;
            itemsList[4].FindInChild<Button>("item").onClick += OnItemClick;
            itemsList[5].FindInChild<Button>("item").onClick += OnItemClick;

            this.FindInChild<Button>("btn_close").onClick += OnCloseClick;
        }

        private void DisableAllItem()
        {
            foreach(GameObject obj in itemsList)
            {
                obj.SetActive(false);
            }
        }

        private void OpenView()
        {
            base.OpenView();
        }

        public void OpenViewForPvP()
        {
            // The fields are set before opening because HandleAfterOpenView and the update handler
            // read openType.
            openType = ExchangeMode.Type_PVP;
            PointIcon = PvPpointIcon;
            leftPoint = Singleton<ExchangeMode>.Instance.PvpPoint;

            OpenView();
        }

        public void OpenViewForTower()
        {
            openType = ExchangeMode.Type_TOWER;
            PointIcon = TowerPointIcon;
            leftPoint = Singleton<ExchangeMode>.Instance.TowerPoint;

            base.OpenView();
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<ExchangeControl>.Instance.RequestForExchangeInfo(openType);
            Singleton<ExchangeControl>.Instance.SendRequestForPointInfo(openType);
            // Slots stay hidden until the list reply arrives, and SetItemInfo reactivates only the
            // slots that appear in it.
            DisableAllItem();
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<ExchangeMode>.Instance.dataUpdated += UpdateExchangeInfo;
        }

        void OnCloseClick(GameObject obj)
        {
            base.CloseView();
        }

        /// <summary>
        /// A code equal to openType (1 or 2) means the open shop's list changed, and codes 3 and 4
        /// are point changes. A list change for the other shop matches neither test and is ignored.
        /// </summary>
        private void UpdateExchangeInfo(object sender, int code)
        {
            if(sender == Singleton<ExchangeMode>.Instance)
            {
                if(code == openType)
                {
                    SetExchangeItemsInfo();
                    return;
                }
            }

            if(sender == Singleton<ExchangeMode>.Instance)
            {
                if(code == ExchangeMode.UPDATE_PVP_POINT || code == ExchangeMode.UPDATE_TOWER_POINT)
                {
                    // Either point code refreshes the header for openType, so a PVP point change
                    // while the tower shop is open redraws the tower total.
                    SetPointInfo();
                }
            }
        }

        private void SetExchangeItemsInfo()
        {
            if(openType == ExchangeMode.Type_PVP)
            {
                List<PExchange> list = Singleton<ExchangeMode>.Instance.pvpExchange;
                foreach(PExchange item in list)
                {
                    SetItemInfo(itemsList[item.pos - 1], item);
                }
            }
            else if(openType == ExchangeMode.Type_TOWER)
            {
                List<PExchange> list = Singleton<ExchangeMode>.Instance.towerExchange;
                foreach (PExchange item in list)
                {
                    SetItemInfo(itemsList[item.pos - 1], item);
                }
            }
        }

        private void SetPointInfo()
        {
            // This also copies the current total into leftPoint. Slots already drawn keep the
            // colors computed from the earlier value until the list is redrawn.
            this.FindInChild<UISprite>("point/jf").spriteName = PointIcon;
            if (openType == ExchangeMode.Type_PVP)
            {
                this.leftPoint = Singleton<ExchangeMode>.Instance.PvpPoint;
                this.FindInChild<UILabel>("point/pointvalue").text = Singleton<ExchangeMode>.Instance.PvpPoint.ToString();
                this.FindInChild<UILabel>("timevalue").text = this.GetTimeHour(Singleton<ExchangeMode>.Instance.PVPRefreshTime);
            }
            else if (openType == ExchangeMode.Type_TOWER)
            {
                this.leftPoint = Singleton<ExchangeMode>.Instance.TowerPoint;
                this.FindInChild<UILabel>("point/pointvalue").text = Singleton<ExchangeMode>.Instance.TowerPoint.ToString();
                this.FindInChild<UILabel>("timevalue").text = this.GetTimeHour(Singleton<ExchangeMode>.Instance.TowerRefreshTime);
            }
        }

        /// <summary>
        /// Fills one slot with icon, count, price and point icon, then sets its state. Status 2
        /// hides the exchange button, shows the tips object and draws the price white. Any other
        /// status shows the button and colors the price red when it exceeds leftPoint, otherwise
        /// yellow: a price of 500 with 300 left is red, and a price of 300 is yellow.
        /// </summary>
        private void SetItemInfo(GameObject obj, PExchange exchange)
        {
            obj.SetActive(true);

            GameObject item = items[exchange.pos - 1];
            Singleton<ItemManager>.Instance.InitItem(item, exchange.goodsId, ItemType.BaseGoods);
            // The icon is renamed to the goods id so that OnItemClick, bound to the child named
            // item, can parse the id back from the clicked object's name.
            item.name = exchange.goodsId.ToString();

            item.FindInChild<UILabel>("num").text = "x" + exchange.num;
            obj.FindInChild<UILabel>("pointvalue").text = exchange.point.ToString();
            obj.FindInChild<UISprite>("jf").spriteName = PointIcon;
            if (exchange.status == 2)
            {
                obj.FindInChild<UILabel>("pointvalue").color = ColorConst.FONT_WHITE;
                NGUITools.FindChild(obj, "btn_exchange").SetActive(false);
                NGUITools.FindChild(obj, "tips").SetActive(true);
            }
            else
            {
                NGUITools.FindChild(obj, "btn_exchange").SetActive(true);
                NGUITools.FindChild(obj, "tips").SetActive(false);
                if (exchange.point > leftPoint)
                {
                    obj.FindInChild<UILabel>("pointvalue").color = ColorConst.FONT_RED;
                }
                else
                {
                    obj.FindInChild<UILabel>("pointvalue").color = ColorConst.FONT_YELLOW;
                }
            }
        }

        private void OnExchangeClick(GameObject obj)
        {
            // byte.Parse of the slot name, so the button in items/4 sends pos 4.
            Singleton<ExchangeControl>.Instance.ExchangeItem(openType, byte.Parse(obj.transform.parent.name));
        }

        private void OnItemClick(GameObject obj)
        {
            uint id = uint.Parse(obj.name);
        }

        public override void CancelUpdateHandler()
        {
            Singleton<ExchangeMode>.Instance.dataUpdated -= UpdateExchangeInfo;
        }

        /// <summary>
        /// Converts a time stamp through TimeUtil.GetTime and formats its hour and minute with
        /// localized words. Minute 0 gives the hour plus one word, such as 9 and the word. 9:05
        /// gives 9, a word, 5 and a word, without zero padding.
        /// </summary>
        private string GetTimeHour(uint s)
        {
            DateTime time = TimeUtil.GetTime(s);
            int hour = time.Hour;
            int minute = time.Minute;

            if(minute == 0)
            {
                return hour + LanguageManager.GetWord("ExchangeView_500");
            }

            return hour + LanguageManager.GetWord("ExchangeView_300") + minute + LanguageManager.GetWord("ExchangeView_400");
        }
    }
}
