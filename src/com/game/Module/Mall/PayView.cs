/*
 * Lists recharge packages from the SysPay table and runs the purchase flow through the platform
 * payment SDK, next to a panel showing VIP level and progress toward the next level. Init creates
 * one grid card per package from GetPayList, naming each card after the package's unikey;
 * updateView finds the cards by that name to fill them and refreshes the VIP panel, which also
 * refreshes alone when VIPModel reports code 1. Clicking a card asks for confirmation;
 * confirmCallBack hands the package id stored in idTemp to GoToPay, which may first open a
 * payment-method selection view, and GoToPay1 builds SDKPayData and passes it to the SDK with
 * PayComplete as the callback. PayComplete reports successful payments on some SDK channels to the
 * server.
 */
using UnityEngine;
using System.Collections.Generic;
using Proto;
using com.game.module.test;
using com.game.utils;
using com.game.Public.Message;
using com.game.manager;
using com.game.consts;
using com.game.vo;
using Com.Game.Module.Manager;
using com.game.Public.Confirm;
using System;
using com.game.data;
using com.game.start;
using com.game.module.login;
using com.game.module.PaySelect;

using LitJson;
using Assets.Plugins.SDKManager;
using Assets.Scripts.com.game.module.VIP;
using com.game.manager;

namespace com.game.module.Mall
{
    class PayView : BaseView<PayView>
    {
        /// <summary>
        /// Copied into the channel of every SDKPayData built by GoToPay1; no code in this class
        /// assigns it.
        /// </summary>
        public string PayChannel = string.Empty;
        /// <summary>
        /// 界面ScrollView
        /// </summary>
        public UIScrollView scrollView;
        /// <summary>
        /// 界面Grid
        /// </summary>
        public UIGrid grid;
        /// <summary>
        /// 基础格子模型
        /// </summary>
        public GameObject baseGridItem;
        /// <summary>
        /// 充值提示
        /// </summary>
        private UILabel lblRechargeTips;
        /// <summary>
        /// Exp进度数值显示
        /// </summary>
        private UILabel lblExpProgressValue;
        /// <summary>
        /// Vip经验条
        /// </summary>
        private UISlider vipExpSplider;
        /// <summary>
        /// vip按钮
        /// </summary>
        private Button btnVip;

        /// <summary>
        /// SysPay rows keyed by id, read once in Init; GetPayList filters them every time it runs.
        /// </summary>
        private Dictionary<uint, object> dic;

        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.NoneLayer;
            }
        }

        protected override void Init()
		{
            // Loaded before initGrid, which calls GetPayList and reads this dictionary.
            dic = BaseDataMgr.instance.GetDicByType<SysPay>();

            scrollView = NGUITools.FindInChild<UIScrollView>(gameObject, "scrollView");
            grid = NGUITools.FindInChild<UIGrid>(gameObject, "scrollView/grid");
            baseGridItem = NGUITools.FindChild(gameObject, "scrollView/1");

            lblRechargeTips = this.FindInChild<UILabel>("vip/recharge_tips");
            lblExpProgressValue = this.FindInChild<UILabel>("vip/exp_progress_bar/progress_value");
            vipExpSplider = this.FindInChild<UISlider>("vip/exp_progress_bar");
            btnVip = this.FindInChild<Button>("vip/btn_vip");
            btnVip.onClick = onBtnVipClick;

            grid.onReposition = scrollView.ResetPosition;


            // In TW_CHECK mode the whole VIP panel is hidden.
            if (GameConfig.FuncMode == FUNCTION_MODE.TW_CHECK)
            {
                FindChild("vip").SetActive(false);
            }
            // Cards are created only here, once; later updateView calls only refill cards whose
            // names match, so a package GetPayList returns later without a card made here is
            // skipped.
            initGrid();
        }

        protected override void HandleAfterOpenView()
        {
            updateView();
        }

        public override void RegisterUpdateHandler()
        {
            MallMode.Instance.dataUpdated += DataUpdated;
            VIPModel.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            MallMode.Instance.dataUpdated -= DataUpdated;
            VIPModel.Instance.dataUpdated -= DataUpdated;
        }

        protected override void HandleBeforeCloseView()
        {

        }

        public override void DataUpdated(object sender, int code)
        {
            // Both models feed this one handler, so the sender is checked before each code; VIP
            // code 1 refreshes only the VIP panel.
            if (sender == MallMode.Instance && code == MallMode.Instance.UPDATE_PAY_INFO)
            {
                updateView();
            }
            if (sender == VIPModel.Instance && code == 1)
            {
                updateVipInfo();
            }
        }

        public void updateView()
        {
            List<SysPay> payList = GetPayList();
            foreach(SysPay pay in payList)
            {
                // Cards were named with unikey in initGrid, so the name lookup ties each package
                // to its card.
                Transform tranItem = grid.transform.FindChild(pay.unikey.ToString());
                if (tranItem != null)
                {
                    initGridItem(tranItem.gameObject, pay);
                }
            }

            updateVipInfo();
        }

        private void updateVipInfo()
        {
            //Vip信息
            int maxLv = BaseDataMgr.instance.GetDicByType<SysVipInfoVo>().Values.Count - 1;
            uint vipLv = VIPModel.Instance.vipLevel;
            uint vipExp = VIPModel.Instance.exp;
            btnVip.label.text = vipLv.ToString();
            // At the highest level the slider is full and the progress text is cleared.
            if (vipLv == maxLv)//VIP满级状态
            {
                lblRechargeTips.text = LanguageManager.GetWord("PayView_100");
                vipExpSplider.value = 1;
                lblExpProgressValue.text = null;
            }
            else
            {
                SysVipInfoVo uVipInfo = BaseDataMgr.instance.GetVIPInfoVo(vipLv + 1);
                // Remaining exp is the next level's exp minus current exp; the tip shows it as
                // requireRMB and 20 times it as requireDiamond, e.g. next level exp 500 and
                // current 320 give 180 and 3600, followed by the next level number.
                uint remainExp = (uint)uVipInfo.exp - vipExp;
                uint requireDiamond = remainExp * 20;
                uint requireRMB = remainExp;

                // Slider value is current exp over the next level's exp, e.g. 320 / 500 gives
                // 0.64.
                float passPercent = (float)vipExp / uVipInfo.exp != 0 ? ((float)vipExp / (float)uVipInfo.exp) : 0;
                lblRechargeTips.text = LanguageManager.GetWord("PayView_300")
                                       + string.Format("[03cc04]{0}[-]", requireRMB)
                                       + LanguageManager.GetWord("PayView_400")
                                       + string.Format("[03cc04]{0}[-]", requireDiamond)
                                       + LanguageManager.GetWord("PayView_500")
                                       + (vipLv + 1);

                vipExpSplider.value = passPercent;
                lblExpProgressValue.text = string.Format("{0}/{1}", vipExp, uVipInfo.exp);
            }
        }

        private void initGrid()
        {
            List<SysPay> payList = GetPayList();
            foreach (SysPay pay in payList)
            {
                // One template clone per package, named with its unikey for the lookup in
                // updateView.
                GameObject item = Instantiate(baseGridItem) as GameObject;
                item.name = pay.unikey.ToString();
                item.transform.parent = grid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.SetActive(true);
            }
            grid.Reposition();
        }

        /// <summary>
        /// Keeps only rows whose pay_mode equals GameConfig.Money_Pay_MODE. A type-2 row with
        /// mouthCardLeftDay above zero is dropped in TW_CHECK mode and otherwise moved to the end;
        /// if several such rows exist, only the last one enumerated is kept. Type-2 rows with zero
        /// days left stay in their dictionary order.
        /// </summary>
        private List<SysPay> GetPayList()
        {
            List<SysPay> list  = new List<SysPay>();
            SysPay monthCardPay = null;
            foreach (SysPay pay in dic.Values)
            {
                int payMode = (int)GameConfig.Money_Pay_MODE;
                if (pay.pay_mode != payMode)
                {
                    continue;
                }
                //月卡
                if (pay.type == 2)
                {
                    if (Singleton<MallMode>.Instance.mouthCardLeftDay > 0)
                    {
                        if (GameConfig.FuncMode == FUNCTION_MODE.TW_CHECK)
                        {
                            continue;
                        }
                        if (Singleton<MallMode>.Instance.mouthCardLeftDay > 0)
                        {
                            monthCardPay = pay;
                            continue;
                        }
                    }
                }
                list.Add(pay);
            }
            if (monthCardPay != null)
            {
                list.Add(monthCardPay);
            }
            return list;
        }

        private void initGridItem(GameObject item, SysPay info)
		{
            // The "tj" marker shows only for rows with non-zero hot.
            NGUITools.FindChild(item, "tj").SetActive(info.hot == 0 ? false : true);

            // Icon sprite comes from info.icon in the CommonIcon atlas, with a fixed border sprite
            // from the common atlas.
            ItemContainer c = NGUITools.FindChild(item, "item").AddComponent<ItemContainer>().initContainer();

            UISprite iconSp = NGUITools.FindInChild<UISprite>(c.gameObject, ItemContainer.IC_ICON);
            iconSp.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            iconSp.spriteName = info.icon.ToString();

            UISprite borderSp = NGUITools.FindInChild<UISprite>(c.gameObject, ItemContainer.IC_COLOR_BORDER);
            borderSp.atlas = Singleton<AtlasManager>.Instance.GetAtlas("common");
            borderSp.spriteName = "frame_item_O";

            UILabel lblName = NGUITools.FindInChild<UILabel>(item, "name");
            UILabel lblPrice = NGUITools.FindInChild<UILabel>(item, "price");
            UILabel lblDesc = NGUITools.FindInChild<UILabel>(item, "desc");
            // Name is the diamond count followed by the PayView_600 word.
            lblName.text = info.diamond + LanguageManager.GetWord("PayView_600");
            lblDesc.text = string.Empty;
            lblDesc.color = Color.white;

            // English builds treat money as cents, e.g. 499 shows "$4.99"; other builds show money
            // followed by the PayView_700 word.
            if (GameConst.IsEnglishVer())
            {
                lblPrice.text = "$" + info.money / 100f;
            }
            else
            {
                lblPrice.text = info.money + LanguageManager.GetWord("PayView_700");
            }
            //月卡
            if(info.type == 2)
            {
                // Type-2 rows replace the name with the PayView_800 format filled with the diamond
                // count and show a fixed colored description.
                lblName.text = string.Format(LanguageManager.GetWord("PayView_800"), info.diamond);
                lblDesc.text = string.Format("[03cc04]{0}[-]", LanguageManager.GetWord("PayView_1000"));
            }
            else
            {
                // flag is true when this package's money appears in MallMode.moneyList;
                // doublebonus text shows only when flag is false and doublebonus is positive,
                // otherwise bonus text if bonus is positive, e.g. money 60 absent from the list
                // with doublebonus 60 shows the doublebonus line.
                bool flag = MallMode.Instance.moneyList != null && MallMode.Instance.moneyList.Contains(Convert.ToUInt32(info.money));
                if (!flag && info.doublebonus > 0)
                {
                    lblDesc.text = "[03cc04]" + LanguageManager.GetWord("PayView_1100") + info.doublebonus + LanguageManager.GetWord("PayView_1200");
                }
                else if (info.bonus > 0)
                {
                    lblDesc.text = LanguageManager.GetWord("PayView_1300") + info.bonus + LanguageManager.GetWord("PayView_1400");
                }
                else
                {
                    lblDesc.text = string.Empty;
                }
            }

            // Assigning onClick replaces any earlier handler, so repeated refreshes leave one
            // click action per card.
            item.GetComponent<Button>().onClick = delegate(GameObject obj)
            {
                onItemClick(info.unikey);
            };
        }

        private void onBtnVipClick(GameObject go)
        {
            MallMainView.Instance.CloseView();
            VIPView.Instance.OpenView();
        }

        /// <summary>
        /// Only the two official English SDK types act: PayComplete becomes the callback before the
        /// inventory query, so its results come back there.
        /// </summary>
        public void GetOrderList()
        {
            if (AppStart.SDKType == SDKChannelConstants.SDK_OFFICIAL_ENGLISH || AppStart.SDKType == SDKChannelConstants.SDK_OFFICIAL_ENGLISH_AD)
            {
                EngAndroidSDKManager.GetInstance().payCallback = PayComplete;
                EngAndroidSDKManager.GetInstance().QueryInventory();
            }
        }

		/// <summary>
		/// Holds the clicked package id between onItemClick and confirmCallBack; a second click
		/// before confirming replaces it.
		/// </summary>
		private uint idTemp;
        private void onItemClick(uint id)
		{
            SysPay temp = BaseDataMgr.instance.GetDataById<SysPay>(id);
            // A type-2 package is refused while more than 3 days remain, e.g. 4 days shows
            // PayView_1500 and 3 days goes on to the confirmation.
            if (temp.type == 2 && Singleton<MallMode>.Instance.mouthCardLeftDay > 3)
            {
                MessageManager.Show(LanguageManager.GetWord("PayView_1500"));
                return;
            }

			int money = temp.money;
			int diamond = temp.diamond;
            // English builds use a fixed English format and show money divided by 100; other
            // builds use PayView_1600 with the raw money.
            string format = GameConst.IsEnglishVer() ? "Sure to spend {0}USD to buy {1} runestones?" : LanguageManager.GetWord("PayView_1600");
            idTemp = id;
            ConfirmMgr.Instance.ShowCommonAlert(string.Format(format,GameConst.IsEnglishVer() ? temp.money  / 100f : money, diamond), "OK_CANCEL", confirmCallBack, LanguageManager.GetWord("ConfirmView.Ok"),null, LanguageManager.GetWord("ConfirmView.Cancel"));      
		}

        //支付(测试用的模拟支付)
        public void TestPay()
        {
            // Only Android proceeds; RunMode 0 is rejected with an error, and the request goes out
            // with amount 0 and productNum "10".
            if (Application.platform == RuntimePlatform.Android)
            {
                if (AppStart.RunMode == 0)
                {
                    MessageManager.ShowError(LanguageManager.GetWord("PayView_1700"));
                    return;
                }

                SDKPayData data = new SDKPayData();
                data.amount = 0;
                data.serverId = MeVo.instance.serverId.ToString();
                data.serverName = LoginMode.Instance.serverName;
                data.zoneId = MeVo.instance.qqZoneId.ToString();
                data.roleId = MeVo.instance.Id.ToString();
                data.extInfo = LoginMode.Instance.PayExtentInfo;
                data.extInfo2 = MeVo.instance.accountName;


                data.productNum = "10";
                data.productName = LanguageManager.GetWord("PayView_1800");
                data.roleName = MeVo.instance.Name;
                if (GameConst.IsEngMob())
                {
                    data.extInfo = "USD";
                }
                Main.MySDKManager.payCallback = PayComplete;
                Main.MySDKManager.SDKPay(data);
            }
   
        }

        /// <summary>
        /// The stored package id goes into GoToPay's amount parameter, money into money, and the
        /// diamond count as productNum text.
        /// </summary>
        private void confirmCallBack()
        {
            SysPay temp = BaseDataMgr.instance.GetDataById<SysPay>(idTemp);
            GoToPay((int)idTemp, temp.money, temp.diamond.ToString(), temp.name);
        }

        /// <summary>
        /// Acts only when retCode is "0"; saveNum is read but not used below.
        /// </summary>
        public void PayComplete(JsonData data)
        {
            string retCode = data["retCode"].ToString();
            string saveNum = data["saveNum"].ToString();
            if (retCode == "0")
            {
                //腾讯平台通知服务器
                if (Main.MySDKManager.SDKType == SDKChannelConstants.SDK_YINGYONGBAO)
                {
                    System.IO.MemoryStream stream = new System.IO.MemoryStream();
                    // The SDK_YINGYONGBAO channel sends the current server timestamp as message 4
                    // of module 45.
                    Module_45.write_45_4(stream, (uint)SystemData.ServerTime.Instance.Timestamp);
                    AppNet.gameNet.send(stream, 45, 4);
                }

                //安卓谷歌通知服务器
                if (Main.MySDKManager.SDKType == SDKChannelConstants.SDK_OFFICIAL_ENGLISH || Main.MySDKManager.SDKType == SDKChannelConstants.SDK_OFFICIAL_ENGLISH_AD)
                {
                    string channel = data["channel"].ToString();
                    if (channel == "google")
                    {
                        Debug.LogWarning("google1:"+data["extdata"]);
                        Debug.LogWarning("google2:" + data["productid"]);
                        // extdata, productid and token are listed in this order for write_45_31,
                        // then sent as message 31 of module 45.
                        List<string> datas = new List<string>();
                        datas.Add(data["extdata"].ToString());
                        datas.Add(data["productid"].ToString());
                        datas.Add(data["token"].ToString());
                        System.IO.MemoryStream stream = new System.IO.MemoryStream();
                        Module_45.write_45_31(stream, datas);
                        AppNet.gameNet.send(stream, 45, 31);
                    }
                }
            }

        }

		public void GoToPay(int amount , int money ,  string productNum , string productName)
		{
            // These five English SDK types open PaySelectView with a delegate that calls GoToPay1;
            // when that delegate runs is up to PaySelectView.
            if (AppStart.SDKType == GameConst.SDK_OFFICIAL_ENGLISH || AppStart.SDKType == GameConst.SDK_OFFICIAL_ENGLISH2 || AppStart.SDKType == GameConst.SDK_TCL_ENG || AppStart.SDKType == GameConst.SDK_APUS_ENG || AppStart.SDKType == GameConst.SDK_OFFICIAL_ENGLISH_AD)
            {
                PaySelectView.Instance.OpenView(delegate()
                {
                    GoToPay1(amount, money, productNum, productName);
                });
            } 
            else
            {
                GoToPay1(amount, money, productNum, productName);
            }

		}

        public void GoToPay1(int amount, int money, string productNum, string productName)
        {
            // RunMode 0 stops every payment with an error before any platform check.
            if (AppStart.RunMode == 0)
            {
                MessageManager.ShowError(LanguageManager.GetWord("PayView_1900"));
                return;
            }
            
            // Android and iPhone build the same SDKPayData: data.amount takes money, productId
            // comes from MallMode.GetGoodsCode(money), and English mobile builds overwrite extInfo
            // with "USD".
            if (Application.platform == RuntimePlatform.Android)
            {
                SDKPayData data = new SDKPayData();
                data.amount = money;
                data.serverId = MeVo.instance.serverId.ToString();
                data.serverName = LoginMode.Instance.serverName;
                data.productId = MallMode.Instance.GetGoodsCode(money);
                data.zoneId = MeVo.instance.qqZoneId.ToString();
                data.roleId = MeVo.instance.Id.ToString();
                data.roleName = MeVo.instance.Name;
                data.productNum = productNum;
                data.productName = productName;
                data.extInfo = LoginMode.Instance.PayExtentInfo;
                data.extInfo2 = MeVo.instance.accountName;
                data.channel = PayChannel;
                if (GameConst.IsEngMob())
                {
                    data.extInfo = "USD";
                }
                Main.MySDKManager.payCallback = PayComplete;
                Main.MySDKManager.SDKPay(data);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SDKPayData data = new SDKPayData();
                data.amount = money;
                data.productNum = productNum;
                data.productName = productName;
                data.productId = MallMode.Instance.GetGoodsCode(money);
                data.serverId = MeVo.instance.serverId.ToString();
                data.serverName = LoginMode.Instance.serverName;
                data.zoneId = MeVo.instance.qqZoneId.ToString();
                data.roleId = MeVo.instance.Id.ToString();
                data.roleName = MeVo.instance.Name;
                data.extInfo = LoginMode.Instance.PayExtentInfo;
                data.extInfo2 = MeVo.instance.accountName;
                data.channel = PayChannel;
                if (GameConst.IsEngMob())
                {
                    data.extInfo = "USD";
                }
                Main.MySDKManager.payCallback = PayComplete;
                Main.MySDKManager.SDKPay(data);
            }
            else
            {
                // Platforms other than Android and iPhone get an error and no payment request.
                MessageManager.ShowError(LanguageManager.GetWord("PayView_2200"));
                return;
            }
        }

    }
}
