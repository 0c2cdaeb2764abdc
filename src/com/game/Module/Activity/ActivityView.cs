/*
 * Builds and drives the activity rewards window: online, level and daily-login gift lists, plus
 * WeChat, server test payback and redeem-code tabs. Init finds the widgets and clones one row per
 * gift pack into three lists. Opening the view sends three info requests to the ActivityMode
 * singleton, hides the window and shows the waiting view. ActivityMode's dataUpdated event then
 * reaches UpdateHandler, which sets each row's OkState and the red-dot sprites; the online-info
 * reply (code 3) re-shows the window and selects the tab chosen by OpenView. Update runs the
 * online-gift countdown and spreads the row InitItems calls over several frames.
 */
using System;
using com.game.module.test;
using System.Collections.Generic;
using com.u3d.bases.display;
using UnityEngine;
using com.game.data;
using Com.Game.Module.CommonNewItemsAlert;
using Com.Game.Module.Waiting;
using com.game.manager;
using com.game.module.LoginAward;
using com.game.vo;
using com.game.utils;
using com.game.module.fight.arpg;
using com.game.module.hud;
using com.game.consts;

namespace Com.Game.Module.Activity
{
    /// <summary>
    /// Row OkState is 0 after Init, 1 for a claimable row (as MoveToNextCanGet's own comment says)
    /// and 2 once the reply for that row arrives; the red dots and tip flags are derived from these
    /// values.
    /// </summary>
    public class ActivityView : BaseView<ActivityView>
    {
        /// <summary>
        /// 活动类型
        /// </summary>
        public enum ActivityType
        {
            /// <summary>
            /// 登陆奖励
            /// </summary>
            LOGIN,
            /// <summary>
            /// 等级奖励
            /// </summary>
            LEVEL,
            /// <summary>
            /// 在线奖励
            /// </summary>
            ONLINE,
            /// <summary>
            /// 服务器测试返还
            /// </summary>
            TEST_PAYBACK,
            /// <summary>
            /// cdkey领取
            /// </summary>
            CDKEY
        }

        //在线有礼、微信有礼、等级有礼、登陆有礼、服务器返现、兑换码
        /// <summary>
        /// 在线有礼
        /// </summary>
        private UIToggle tab_zx;
        /// <summary>
        /// 微信有礼
        /// </summary>
        private UIToggle tab_wx;
        /// <summary>
        /// 等级有礼
        /// </summary>
        private UIToggle tab_dj;
        /// <summary>
        /// 登陆有礼
        /// </summary>
        private UIToggle tab_dl;
        /// <summary>
        /// 服务器返现
        /// </summary>
        private UIToggle tab_payback;
        /// <summary>
        /// 兑换码
        /// </summary>
        private UIToggle tab_cdkey;
        /// <summary>
        /// 当前标签页
        /// </summary>
        private UIToggle curTab;

        /// <summary>
        /// 页签滚动视图
        /// </summary>
        private UIScrollView tabScrollView;
        /// <summary>
        /// 页签表
        /// </summary>
        private UIGrid tabGrid;

        /// <summary>
        /// 在线有礼界面
        /// </summary>
        private UIScrollView p_zx;
        /// <summary>
        /// 等级有礼界面
        /// </summary>
        private UIScrollView p_dj;
        /// <summary>
        /// 登陆有礼界面
        /// </summary>
        private UIScrollView p_dl;
        /// <summary>
        /// 服务器返现界面
        /// </summary>
        private GameObject paybackObj;
        /// <summary>
        /// 微信有礼界面
        /// </summary>
        private GameObject weixinObj;

        /// <summary>
        /// 在线奖励数据源
        /// </summary>
        private List<ActivityItem> items_zx;
        /// <summary>
        /// 等级奖励数据源
        /// </summary>
        private List<ActivityItem> items_dj;
        /// <summary>
        /// 登陆奖励数据源
        /// </summary>
        private List<ActivityItem> items_dl;
        /// <summary>
        /// 全部奖励
        /// </summary>
        private List<ActivityItem> allItems;

        /// <summary>
        /// 拖动控制
        /// </summary>
        private UIDragScrollView scrollView;
        /// <summary>
        /// 说明文本
        /// </summary>
        private UILabel descLabel;
        /// <summary>
        /// 关闭
        /// </summary>
        private Button btnClose;

        /// <summary>
        /// 打开指定标签页
        /// </summary>
        private ActivityType defType = ActivityType.LOGIN;

        /// <summary>
        /// 新手引导回调函数。
        /// </summary>
        public EventDelegate.Callback GuideAwardCallback = null;
        /// <summary>
        /// 新手引导时用到
        /// </summary>
        public Button guideButton = null;
        /// <summary>
        /// 红色感叹号
        /// </summary>
        UISprite hhhd_zx, hhhd_dl, hhhd_wx, hhhd_dj, hhhd_payback;

        /// <summary>
        /// Looked up only when the payback tab is selected.
        /// </summary>
        UIScrollView paybackScrollView = null;

        public override string url
        {
            get { return "UI/Activity/ActivityView.assetbundle"; }
        }

        /// <summary>
        /// Stays false until every row in allItems has had InitItems called from Update.
        /// </summary>
        protected bool isInit = false;

        /// <summary>
        /// 界面层级
        /// </summary>
        public override ViewLayer layerType
        {
            get { return ViewLayer.MiddleLayer; }
        }

        public override ViewType viewType
        {
            get { return ViewType.CityView; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        /// <summary>
        /// After the base teardown, widget and list references are dropped, and the shared
        /// CdKeyView is cleared because Init bound it to this view's right_cdkey child.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            btnClose = null;
            scrollView = null;
            descLabel = null;
            tab_zx = null;
            tab_dj = null;
            tab_dl = null;
            tab_cdkey = null;
            tab_payback = null;
            hhhd_zx = null;
            hhhd_dj = null;
            hhhd_dl = null;
            hhhd_payback = null;
            paybackScrollView = null;

            tabScrollView = null;
            tabGrid = null;
            p_zx = null;
            p_dj = null;
            p_dl = null;
            paybackObj = null;

            items_zx = null;
            items_dj = null;
            items_dl = null;
            Singleton<CdKeyView>.Instance.Clear();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Init()
        {
            // Resetting isInit makes Update restart the per-frame row initialisation for the rows
            // built below.
            isInit = false;
            btnClose = this.FindInChild<Button>("btn_close");
            btnClose.onClick = delegate(GameObject obj)
            {
                CloseView();
            };

            scrollView = this.FindInChild<UIDragScrollView>("bg/jinshukuang/diban");
            descLabel = this.FindInChild<UILabel>("desc/label");

            // 页签
            tab_zx = this.FindInChild<UIToggle>("left/grid/tab_zx");
            tab_dj = this.FindInChild<UIToggle>("left/grid/tab_dj");
            tab_dl = this.FindInChild<UIToggle>("left/grid/tab_dl");
            tab_wx = this.FindInChild<UIToggle>("left/grid/tab_wx");
            tab_cdkey = this.FindInChild<UIToggle>("left/grid/tab_cdkey");
            tab_payback = this.FindInChild<UIToggle>("left/grid/tab_payback");

            hhhd_zx = this.FindInChild<UISprite>(tab_zx.gameObject, "hhhd");
            hhhd_wx = this.FindInChild<UISprite>(tab_wx.gameObject, "hhhd");
            hhhd_dj = this.FindInChild<UISprite>(tab_dj.gameObject, "hhhd");
            hhhd_dl = this.FindInChild<UISprite>(tab_dl.gameObject, "hhhd");
            hhhd_payback = this.FindInChild<UISprite>(tab_payback.gameObject, "hhhd");
            hhhd_zx.SetActive(false);
            hhhd_dj.SetActive(false);
            hhhd_dl.SetActive(false);
            // The WeChat and payback red dots start visible until ActivityMode records that their
            // tab has been viewed; CheckBoxStateChange sets those flags.
            hhhd_wx.SetActive(!Singleton<ActivityMode>.Instance.isWeiXinSee);
            hhhd_payback.SetActive(!Singleton<ActivityMode>.Instance.isTestModeSee);



            tabScrollView = this.FindInChild<UIScrollView>("left");
            tabGrid = this.FindInChild<UIGrid>("left/grid");
            // Each layout pass of the tab grid resets the tab scroll view, so hiding tabs does not
            // leave the list scrolled out of place.
            tabGrid.onReposition += tabScrollView.ResetPosition;
            if (Singleton<ActivityMode>.Instance.isTestMode)
            {
                tab_payback.SetActive(true);
                tabScrollView.enabled = true;
            }
            else
            {
                tab_payback.SetActive(false);
            }
            // Repositions after the payback tab's visibility is settled, so the remaining tabs
            // close up.
            tabGrid.Reposition();

            // All six toggles share one handler; it uses UIToggle.current to tell which tab fired.
            tab_zx.onStateChange = tab_wx.onStateChange = tab_dj.onStateChange = tab_dl.onStateChange = tab_payback.onStateChange = tab_cdkey.onStateChange = CheckBoxStateChange;

            p_zx = this.FindInChild<UIScrollView>("right_zx");
            p_dj = this.FindInChild<UIScrollView>("right_dj");
            p_dl = this.FindInChild<UIScrollView>("right_dl");

            paybackObj = gameObject.FindChild("right_payback");
            paybackObj.SetActive(false);

            weixinObj = gameObject.FindChild("right_wx");
            // With no WeChat gift data, the tab and its page are hidden; otherwise the tab label
            // shows the gift's title.
            if (Singleton<ActivityMode>.Instance.WeixinGift == null)
            {
                tab_wx.SetActive(false);
                weixinObj.SetActive(false);
            }
            else
            {
                UILabel label = this.FindInChild<UILabel>(tab_wx.gameObject, "name");
                label.text = Singleton<ActivityMode>.Instance.WeixinGift.title;
            }
            // Each page holds one template row at grid/1; AddActivityItem uses it as the first row
            // and clones it for the rest.
            GameObject item_zx = p_zx.gameObject.FindChild("grid/1");
            GameObject item_dj = p_dj.gameObject.FindChild("grid/1");
            GameObject item_dl = p_dl.gameObject.FindChild("grid/1");

            // 初始化物品列表
            InitItemModel(item_zx);
            // Containers are added to the templates before any cloning, so every copy instantiated
            // from a template already has the four ItemContainer components.
            InitItemModel(item_dj);
            InitItemModel(item_dl);

            //按照类型创建项
            List<SysGiftVo> list = BaseDataMgr.instance.GetGiftPackList();

            items_zx = new List<ActivityItem>();
            items_dj = new List<ActivityItem>();
            items_dl = new List<ActivityItem>();
            allItems = new List<ActivityItem>();

            GameObject _item_zx = null;
            GameObject _item_dj = null;
            GameObject _item_dl = null;

            // Gift packs are routed only by exact id; packs with any other id are ignored. Rows
            // keep the order of GetGiftPackList, which sets their 1-based index.
            foreach (SysGiftVo vo in list)
            {
                if (vo.id == 1000001)
                {
                    AddActivityItem(items_dl, ref _item_dl, item_dl, vo);
                }
                else if (vo.id == 1000003)
                {
                    AddActivityItem(items_dj, ref _item_dj, item_dj, vo);
                }
                else if (vo.id == 1000004)
                {
                    AddActivityItem(items_zx, ref _item_zx, item_zx, vo);
                }
            }

            // allItems fixes the order in which Update initialises rows: login first, then level,
            // then online.
            allItems.AddRange(items_dl);
            allItems.AddRange(items_dj);
            allItems.AddRange(items_zx);

            // Every row starts at 0 (not claimable) until UpdateHandler receives server state.
            foreach (ActivityItem item in items_dl)
            {
                item.OkState = 0;
            }
            foreach (ActivityItem item in items_dj)
            {
                item.OkState = 0;
            }
            foreach (ActivityItem item in items_zx)
            {
                item.OkState = 0;
            }


            //重定位时去检查可领取的奖励
            UIGrid grid = p_zx.gameObject.FindInChild<UIGrid>("grid");
            // The handler is assigned rather than added, so each grid's layout pass only scrolls
            // its own page to its first claimable row.
            grid.onReposition = delegate()
            {
                MoveToNextCanGet(p_zx.GetComponent<UIPanel>(), items_zx);
            };
            grid.Reposition();

            grid = p_dj.gameObject.FindInChild<UIGrid>("grid");
            grid.onReposition = delegate()
            {
                MoveToNextCanGet(p_dj.GetComponent<UIPanel>(), items_dj);
            };
            grid.Reposition();

            grid = p_dl.gameObject.FindInChild<UIGrid>("grid");
            grid.onReposition = delegate()
            {
                MoveToNextCanGet(p_dl.GetComponent<UIPanel>(), items_dl);
            };
            grid.Reposition();

            //CDkey
            Singleton<CdKeyView>.Instance.gameObject = FindChild("right_cdkey");
        }

        /// <summary>
        /// Sets up the four reward slots items/0 to items/3 of a row template.
        /// </summary>
        private void InitItemModel(GameObject item)
        {
            for (int i = 0;i < 4;i++)
            {
                item.FindChild("items/" + i).AddMissingComponent<ItemContainer>().initContainer();
            }
        }

        /// <summary>
        /// 注册更新回调
        /// </summary>
        public override void RegisterUpdateHandler()
        {
            // The online tab stays hidden until UpdateHandler code 3 decides whether any online
            // gift remains.
            tab_zx.SetActive(false);
            Singleton<ActivityMode>.Instance.dataUpdated += UpdateHandler;
        }

        /// <summary>
        /// 取消更新数据回调
        /// </summary>
        public override void CancelUpdateHandler()
        {
            Singleton<ActivityMode>.Instance.dataUpdated -= UpdateHandler;
        }

        /// <summary>
        /// Countdown value at the last whole-second step; UpdateHandler resets it whenever a new
        /// countdown is set.
        /// </summary>
        private float lastTime;
        /// <summary>
        /// Index of the next row in allItems to initialise.
        /// </summary>
        private int initNum;
        public override void Update()
        {
            //在线有礼倒计时
            if (Singleton<ActivityMode>.Instance.OnlineGiftTime > 0)
            {
                // The countdown uses RealTime.deltaTime, which is not affected by time scale.
                Singleton<ActivityMode>.Instance.OnlineGiftTime -= RealTime.deltaTime;
                // Runs once per second of countdown: the online red dot is kept off while time
                // remains.
                if (lastTime - Singleton<ActivityMode>.Instance.OnlineGiftTime >= 1f)
                {
                    lastTime = Singleton<ActivityMode>.Instance.OnlineGiftTime;
                    hhhd_zx.SetActive(false);
                }
                // When the countdown reaches zero, fresh online gift info is requested and the dot
                // is shown; the reply goes through UpdateHandler code 3.
                if (Singleton<ActivityMode>.Instance.OnlineGiftTime <= 0)
                {
                    Singleton<ActivityMode>.Instance.ApplyOnlineGiftInfo();
                    hhhd_zx.SetActive(true);
                }
            }

            if (!isInit)
            {
                // At most three rows are initialised per frame. With 10 rows, frames one to four
                // handle 3, 3, 3 and 1 rows; the fifth frame clears allItems and sets isInit.
                if (initNum < allItems.Count)
                {
                    for (int i = 0; i < 3 && initNum < allItems.Count; i++)
                    {
                        allItems[initNum].InitItems();
                        initNum++;
                    }
                }
                else
                {
                    allItems.Clear();
                    isInit = true;
                    initNum = 0;
                }
            }

        }

        /// <summary>
        /// The code comes from ActivityMode's dataUpdated event; each case reads the matching
        /// ActivityMode fields and updates one list.
        /// </summary>
        private void UpdateHandler(object sender, int code)
        {
            switch (code)
            {
                case 1://每日登陆
                    // Status holds 1-based indices of login days already claimed. Example: Day 3,
                    // Status {1}: row 0 becomes 2, rows 1 and 2 become 1 and the dot turns on.
                    foreach (byte code1 in Singleton<ActivityMode>.Instance.Status)
                    {
                        items_dl[code1 - 1].OkState = 2;
                    }
                    hhhd_dl.SetActive(false);
                    for (int i = 0; i < Singleton<ActivityMode>.Instance.Day; ++i)
                    {
                        if (items_dl[i].OkState == 0)
                        {
                            items_dl[i].OkState = 1;
                            hhhd_dl.SetActive(true);
                        }
                    }
                    break;
                case 2://领取每日奖励
                    // The row for the current Day is marked claimed; LoginTips stays true only if
                    // an earlier day up to Day is still unclaimed.
                    items_dl[Singleton<ActivityMode>.Instance.Day - 1].OkState = 2;
                    Singleton<ActivityMode>.Instance.LoginTips = false;
                    for (int i = 0; i < Singleton<ActivityMode>.Instance.Day; ++i)
                    {
                        if (items_dl[i].OkState != 2)
                        {
                            Singleton<ActivityMode>.Instance.LoginTips = true;
                            break;
                        }
                    }
                    Singleton<CommonNewItemsAlertView>.Instance.setGoodsList(items_dl[Singleton<ActivityMode>.Instance.Day - 1].itemContainerList);
                    Singleton<CommonNewItemsAlertView>.Instance.addComplete();
                    Singleton<CommonNewItemsAlertView>.Instance.setTitle(LanguageManager.GetWord("ActivityView_100"));
                    hhhd_dl.SetActive(Singleton<ActivityMode>.Instance.LoginTips);
                    break;
                case 3://在线礼包
                    // Online tab and page stay visible only while OnlineGiftType (the count of
                    // online gifts claimed) is below the number of online rows.
                    tab_zx.SetActive(Singleton<ActivityMode>.Instance.OnlineGiftType < items_zx.Count);
                    p_zx.gameObject.SetActive(Singleton<ActivityMode>.Instance.OnlineGiftType < items_zx.Count);
                    tabGrid.Reposition();
                    // The window was hidden by HandleAfterOpenView; this reply re-shows it and
                    // selects the tab given by defType. Other ActivityType values select no tab
                    // here.
                    if (!gameObject.activeInHierarchy)
                    {
                        gameObject.SetActive(true);
                        switch (defType)
                        {
                            case ActivityType.LEVEL:
                                tab_dj.value = true;
                                break;
                            case ActivityType.LOGIN:
                                tab_dl.value = true;
                                break;
                            case ActivityType.ONLINE:
                                tab_zx.value = true;
                                break;
                        }
                    }
                    // Closes the waiting view opened in HandleAfterOpenView.
                    Singleton<WaitingView>.Instance.CloseView();

                    // For the guide, the first login row whose claim button is active, enabled and
                    // carries the ActivityView_200 text is stored in guideButton before the
                    // callback runs; the callback is cleared so it fires once.
                    if (GuideAwardCallback != null)
					{
						foreach (ActivityItem item in items_dl)
						{
							Button button = item.btn_get;
							if (button.gameObject.activeSelf && button.isEnabled && button.label.text == LanguageManager.GetWord("ActivityView_200"))
							{
								guideButton = button;
								break;
							}
						}
						GuideAwardCallback.Invoke();
						GuideAwardCallback = null;
					}
						
                    lastTime = Singleton<ActivityMode>.Instance.OnlineGiftTime;
                    if (Singleton<ActivityMode>.Instance.OnlineGiftTime <= 0)
                    {
                        hhhd_zx.SetActive(true);
                    }
                    // Rows before OnlineGiftType are claimed. Example: type 2 with 5 rows: rows 0
                    // and 1 become 2, and row 2 becomes 1 only if the countdown is exactly 0.
                    for (int i = 0; i < Singleton<ActivityMode>.Instance.OnlineGiftType; ++i)
                    {
                        items_zx[i].OkState = 2;
                    }
                    if (Singleton<ActivityMode>.Instance.OnlineGiftTime == 0 && Singleton<ActivityMode>.Instance.OnlineGiftType < items_zx.Count)
                    {
                        items_zx[(int)Singleton<ActivityMode>.Instance.OnlineGiftType].OkState = 1;
                    }
                    break;
                case 4://领取在线红包
                    // OnlineGiftType now counts the claim just made, so the claimed row is at
                    // OnlineGiftType - 1 and the next one is at OnlineGiftType.
                    items_zx[Singleton<ActivityMode>.Instance.OnlineGiftType - 1].OkState = 2;
                    if (Singleton<ActivityMode>.Instance.OnlineGiftType < items_zx.Count)
                    {
                        // The next countdown is the gap in the two gifts' type values times 60, in
                        // the same seconds that Update subtracts. Example: types 5 and 15 give
                        // 600.
                        Singleton<ActivityMode>.Instance.OnlineGiftTime = (items_zx[(int)Singleton<ActivityMode>.Instance.OnlineGiftType].gift.type - items_zx[Singleton<ActivityMode>.Instance.OnlineGiftType - 1].gift.type) * 60;
                        lastTime = Singleton<ActivityMode>.Instance.OnlineGiftTime;
                        Singleton<CommonNewItemsAlertView>.Instance.setGoodsList(items_zx[Singleton<ActivityMode>.Instance.OnlineGiftType - 1].itemContainerList);
                        Singleton<CommonNewItemsAlertView>.Instance.addComplete();
                        Singleton<CommonNewItemsAlertView>.Instance.setTitle(LanguageManager.GetWord("ActivityView_300"));
                    }
                    hhhd_zx.SetActive(false);
                    break;
                // Rows whose gift type is at most the player level become 1; rows listed in
                // LevelGiftList (1-based) then become 2.
                case 5://等级奖励
					int canGetCount = 0;
                    foreach (ActivityItem item in items_dj)
                    {
                        if (item.gift.type <= MeVo.instance.Level)
                        {
                            item.OkState = 1;
                            canGetCount++;
                        }
                    }
                    foreach (byte code1 in Singleton<ActivityMode>.Instance.LevelGiftList)
                    {
                        items_dj[code1 - 1].OkState = 2;
                    }
					
                    // The dot shows when more rows are reachable than claimed. Example: level 25,
                    // types 10, 20 and 30, list {1}: 2 reachable > 1 claimed, so it shows.
                    Singleton<ActivityMode>.Instance.LevelTips = canGetCount > Singleton<ActivityMode>.Instance.LevelGiftList.Count;
						
                    hhhd_dj.SetActive(Singleton<ActivityMode>.Instance.LevelTips);
                    break;
                case 6://领取等级礼包
                    // LevelGiftType is the 1-based index of the level gift just claimed; tips stay
                    // on only while some row is still 1.
                    items_dj[Singleton<ActivityMode>.Instance.LevelGiftType - 1].OkState = 2;
                    Singleton<ActivityMode>.Instance.LevelTips = false;
                    foreach (ActivityItem item in items_dj)
                    {
                        if (item.OkState == 1)
                        {
                            Singleton<ActivityMode>.Instance.LevelTips = true;
                            break;
                        }
                    }
                    hhhd_dj.SetActive(Singleton<ActivityMode>.Instance.LevelTips);
                    Singleton<CommonNewItemsAlertView>.Instance.setTitle(LanguageManager.GetWord("ActivityView_400"));

                    Singleton<CommonNewItemsAlertView>.Instance.setGoodsList(items_dj[Singleton<ActivityMode>.Instance.LevelGiftType - 1].itemContainerList);
                    Singleton<CommonNewItemsAlertView>.Instance.addComplete();
                    break;
            }
        }

        /// <summary>
        /// 检查是否领取完
        /// </summary>
        /// <returns></returns>
        public bool CheckAllGet()
        {
            // True when OnlineGiftType is at least 6.
            return Singleton<ActivityMode>.Instance.OnlineGiftType >= 6;
        }

        /// <summary>
        /// The first call for a list reuses the template itself; later calls clone it under the
        /// same parent at unit scale. The row index is 1-based: the third gift added gets 3,
        /// matching the byte indices sent in Status and LevelGiftList.
        /// </summary>
        private void AddActivityItem(List<ActivityItem> items, ref GameObject item, GameObject itemModel, SysGiftVo gift)
        {
            if (item == null)
            {
                item = itemModel;
            }
            else
            {
                item = GameObject.Instantiate(itemModel) as GameObject;
                item.transform.parent = itemModel.transform.parent;
                item.transform.localScale = Vector3.one;
                
            }

            items.Add(new ActivityItem(item, gift, (byte)(items.Count + 1)));
        }

        /// <summary>
        /// 打开界面之后的处理
        /// </summary>
        protected override void HandleAfterOpenView()
        {
            // Sends the login, level and online info requests; their replies arrive through
            // UpdateHandler as codes 1, 5 and 3.
            Singleton<ActivityMode>.Instance.ApplyDayInfo();
            Singleton<ActivityMode>.Instance.ApplyLevelGiftInfo();
            Singleton<ActivityMode>.Instance.ApplyOnlineGiftInfo();

            // The window stays hidden behind the waiting view until code 3 re-activates it.
            gameObject.SetActive(false);
            Singleton<WaitingView>.Instance.OpenView();
        }


        /// <summary>
        /// 关闭界面之前的处理
        /// </summary>
        protected override void HandleBeforeCloseView()
        {
            Singleton<CdKeyView>.Instance.CloseView();
        }

        /// <summary>
        /// 复选框状态改变
        /// </summary>
        /// <param name="state"></param>
        private void CheckBoxStateChange(bool state)
        {
            // Only the toggle turning on is handled; the tab being switched off is ignored.
            if (state)
            {
                // Reset to the default label style because the WeChat tab changes size and pivot.
                descLabel.fontSize = 18;
                descLabel.pivot = UIWidget.Pivot.Left;
                curTab = UIToggle.current;
                if (curTab == tab_zx)//在线礼包
                {
                    descLabel.text = LanguageManager.GetWord("ActivityView_500");
                    Singleton<CdKeyView>.Instance.CloseView();
                    // Drags on the background are redirected to the selected page's scroll view
                    // before scrolling to its first claimable row.
                    scrollView.scrollView = p_zx;
                    MoveToNextCanGet(p_zx.GetComponent<UIPanel>(), items_zx);
                }
                else if (curTab == tab_dj)//等级礼包
                {
                    descLabel.text = LanguageManager.GetWord("ActivityView_600");
                    Singleton<CdKeyView>.Instance.CloseView();
                    scrollView.scrollView = p_dj;
                    MoveToNextCanGet(p_dj.GetComponent<UIPanel>(), items_dj);
                }
                else if (curTab == tab_dl)//每日礼包
                {
                    descLabel.text = LanguageManager.GetWord("ActivityView_700");
                    Singleton<CdKeyView>.Instance.CloseView();
                    scrollView.scrollView = p_dl;
                    MoveToNextCanGet(p_dl.GetComponent<UIPanel>(), items_dl);
                }
                else if (curTab == tab_payback)//返现
                {
                    paybackScrollView = gameObject.FindInChild<UIScrollView>("right_payback/panel");
                    descLabel.text = LanguageManager.GetWord("ActivityView_800");
                    hhhd_payback.SetActive(false);
                    Singleton<CdKeyView>.Instance.CloseView();
                    // Marks the payback page as seen, so Init leaves its dot off the next time the
                    // window is built.
                    Singleton<ActivityMode>.Instance.isTestModeSee = true;
                }
                else if (curTab == tab_cdkey)//兑换码
                {
                    descLabel.text = LanguageManager.GetWord("ActivityView_900");
                    // Only this tab opens CdKeyView; every other reward tab closes it.
                    Singleton<CdKeyView>.Instance.OpenView();
                }
                else if (curTab == tab_wx)//微信有礼
                {
                    descLabel.fontSize = 22;
                    descLabel.pivot = UIWidget.Pivot.Center;
                    descLabel.text = Singleton<ActivityMode>.Instance.WeixinGift.top;

                    UILabel label = weixinObj.FindInChild<UILabel>("time");
                    label.text = TimeUtil.GetTimeYyyymmdd2(Singleton<ActivityMode>.Instance.WeixinGift.startTime) + "~" + TimeUtil.GetTimeYyyymmdd2(Singleton<ActivityMode>.Instance.WeixinGift.endTime);
                    label = weixinObj.FindInChild<UILabel>("rule");
                    label.text = Singleton<ActivityMode>.Instance.WeixinGift.rule;
                    label = weixinObj.FindInChild<UILabel>("way");
                    label.text = Singleton<ActivityMode>.Instance.WeixinGift.way;

                    // Shows at most three WeChat reward goods, fewer if the gift lists fewer.
                    for (int i = 0; i < 3 && i < Singleton<ActivityMode>.Instance.WeixinGift.goods.Count; ++i)
                    {
                        ItemContainer itemContainer = weixinObj.FindChild("items/" + i).AddMissingComponent<ItemContainer>().initContainer();
                        itemContainer.setGoods(Singleton<ActivityMode>.Instance.WeixinGift.goods[i].key, 0, true);
                        itemContainer.setItemCount(Singleton<ActivityMode>.Instance.WeixinGift.goods[i].val, true, false);
                        itemContainer.updateGoodsSprite();
                    }
                    hhhd_wx.SetActive(false);
                    // Marks the WeChat gift as seen, so Init leaves its dot off next time.
                    Singleton<ActivityMode>.Instance.isWeiXinSee = true;
                }
            }
        }

        /// <summary>
        /// 默认打开登陆奖励
        /// </summary>
        public override void OpenView()
        {
            // defType is assigned after the base call; it is read only in the code 3 branch of
            // UpdateHandler, which re-shows the window.
            base.OpenView();
            defType = ActivityType.LOGIN;
        }


        /// <summary>
        /// 按类型打开活跃界面
        /// </summary>
        /// <param name="type"></param>
        public void OpenView(ActivityType type)
        {
            base.OpenView();
            defType = type;
        }


        /// <summary>
        /// 移动到下一个可以领取的奖励位置
        /// </summary>
        /// <param name="panel"></param>
        private void MoveToNextCanGet(UIPanel panel, List<ActivityItem> items)
        {
            // Only the first row with OkState 1 is used; if no row is claimable, the panel does
            // not move.
            foreach (ActivityItem item in items)
            {
                if (item.OkState == 1)//先找到第一个可以领取的
                {
                    int constraint = 130;

                    // pos is the panel's local position plus its clip offset, the point that must
                    // stay fixed so the visible clip area does not move.
                    Vector3 pos = panel.transform.localPosition + new Vector3(panel.clipOffset.x,
                        panel.clipOffset.y);
                    Vector3[] corners = panel.worldCorners;
                    Vector3 offset;

                    // worldCorners[1] is the panel's top-left corner in NGUI; the panel is shifted
                    // only on y so the row's origin meets that top edge.
                    offset = item.transform.position - corners[1];
                    offset.x = offset.z = 0;
                    panel.transform.position -= offset;
                    offset = panel.transform.localPosition;
                    // Then drops the content by half of 130, 65 units, so the row sits a little
                    // below the top edge.
                    offset.y -= constraint * 0.5f;
                    panel.transform.localPosition = offset;
                    // The new clip offset keeps local position plus clip offset equal to pos, so
                    // only the content scrolls and the clipped window stays put.
                    panel.clipOffset = pos - panel.transform.localPosition;

                    break;
                }
            }
        }

    }
}
