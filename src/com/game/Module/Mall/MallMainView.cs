/*
 * Runs the mall window that holds two pages, recharge and first purchase. It lends its child nodes
 * to PayView and FirstPayView and switches between them with two toggles. The requested OpenType
 * picks the starting tab. For the recharge tab, OnPayMode checks the SDK channel and may pass
 * payment to the SDK's other-pay flow instead of showing the page. Listening to MallMode keeps the
 * first-purchase tip mark current, and the window closes once the reward is claimed.
 */
using UnityEngine;
using com.game.module.test;
using com.game.module.login;
using static Main;
using Assets.Plugins.SDKManager;
using com.game.manager;
using com.game.vo;

namespace com.game.module.Mall
{
    class MallMainView : BaseView<MallMainView>
    {
        public enum OpenType
        {
            Pay,
            FirstPay
        }

        private Button btn_close;
        public UIToggle btn_pay;
        public UIToggle btn_firstpay;
        private UIGrid grid;    
        private UILabel labTitle;
        private UISprite hhhd_firstpay = null;

        public override string url
        {
            get { return "UI/Mall/MallView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.TopLayer; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        public override void Destroy() 
        {
            // The two sub-pages live on this window's child nodes, so they are cleared along with
            // it.
            PayView.Instance.Clear();
            FirstPayView.Instance.Clear();
        }

        protected override void Init() 
        {
            btn_close = NGUITools.FindInChild<Button>(gameObject, "btn_close");
            grid = NGUITools.FindInChild<UIGrid>(gameObject, "function/grid");
            btn_pay = NGUITools.FindInChild<UIToggle>(grid.gameObject, "1btn_menu_chongzhi");
            btn_firstpay = NGUITools.FindInChild<UIToggle>(grid.gameObject, "0btn_menu_firstpay");
            labTitle = this.FindInChild<UILabel>("bg/title_bg/title");
       
            hhhd_firstpay = NGUITools.FindInChild<UISprite>(btn_firstpay.gameObject, "hhhd");
            NGUITools.SetActive(hhhd_firstpay, false);

            // The sub-views have no asset of their own. They work on these child nodes, so this
            // assignment must happen before either of them opens.
            PayView.Instance.gameObject = FindChild("pay");
            FirstPayView.Instance.gameObject = FindChild("firstpay");
           
            // The first-purchase tab is hidden once the reward has been taken. The pay tab shows
            // only while LoginMode reports payments open.
            btn_firstpay.SetActive(MallMode.Instance.firstPayStatus != MallMode.FirstPayStatus.HASGET);
            btn_pay.SetActive(LoginMode.Instance.PaymentOpened);

            switch (openType)
            {
                case OpenType.FirstPay:
                    if (btn_firstpay.gameObject.activeInHierarchy)
                    {
                        btn_firstpay.value = true;
                    }
                    else 
                    {
                        // When the first-purchase tab is hidden, the window falls back to the pay
                        // tab. It uses startsActive instead of value here.
                        btn_pay.startsActive = true;
                    }
                    break;
                case OpenType.Pay:
                    btn_pay.value = true;
                    break;
            }                
        }

        public void ShowTips()
        {
            // The hhhd sprite on the first-purchase tab is visible only while the reward is
            // claimable.
            NGUITools.SetActive(hhhd_firstpay, MallMode.Instance.firstPayStatus == MallMode.FirstPayStatus.CANGET);
        }

        protected override void HandleAfterOpenView() 
        {        
            btn_close.onClick = onCloseClick;
            btn_pay.onStateChange = onToggleChange;
            btn_firstpay.onStateChange = onToggleChange;
            ShowTips();
        }

        public override void CloseView()
        {
            PayView.Instance.CloseView();
            FirstPayView.Instance.CloseView();
            base.CloseView();
        }

        public override void RegisterUpdateHandler()
        {
            MallMode.Instance.dataUpdated += this.DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            MallMode.Instance.dataUpdated -= this.DataUpdated;
        }

        /// <summary>
        /// Both first-purchase codes refresh the tip mark. A successful claim also closes the whole
        /// window, and with it both pages.
        /// </summary>
        public override void DataUpdated(object sender, int code)
        {
            if (code == MallMode.Instance.UPDATE_FIRST_PAY_REWARD || code == MallMode.Instance.UPDATE_FIRST_PAY_INFO)
            {
                ShowTips();
            }

            if (code == MallMode.Instance.UPDATE_FIRST_PAY_REWARD)
            {
                CloseView();
            }
        }

        /// <summary>
        /// Set only by PaySelectViewOpenPay. OnPayMode clears it at its start.
        /// </summary>
        bool isFormPaySelect;
        void onCloseClick( GameObject go ) 
        {
            CloseView();
        }

        /// <summary>
        /// Only the toggle that turns on is handled. Pay and first purchase each open their own
        /// page and close the other.
        /// </summary>
        void onToggleChange( bool state ) 
        {
            if (state == true) 
            {
                if (UIToggle.current == btn_pay)
                {
                    // Coming from PaySelectViewOpenPay opens the pay page directly, with its own
                    // title. Any other route must first pass OnPayMode.
                    if (isFormPaySelect) 
                    {
                        labTitle.text = LanguageManager.GetWord("MallMainView_100");
                        PayView.Instance.OpenView();
                        FirstPayView.Instance.CloseView();
                    }
                    else if(OnPayMode())
                    {
                        labTitle.text = LanguageManager.GetWord("MallMainView_200");
                        PayView.Instance.OpenView();
                        FirstPayView.Instance.CloseView();
                    }
                       
                }
                else if (UIToggle.current == btn_firstpay)
                {
                    labTitle.text = LanguageManager.GetWord("MallMainView_300");
                    PayView.Instance.CloseView();
                    FirstPayView.Instance.OpenView();
                    
                }
            }
        }

        OpenType openType = OpenType.FirstPay;
        /// <summary>
        /// A Pay request that OnPayMode rejects returns before base.OpenView. OnPayMode itself may
        /// already have opened the window or started the SDK flow.
        /// </summary>
        public void OpenView(OpenType openType) 
        {
            this.openType = openType;
            if (openType == OpenType.Pay && OnPayMode()==false) 
            {
                return;
            }
            base.OpenView();
        }

        private bool OnPayMode()
        {   // 第三方處理
            // true means the mall's own pay page may be shown. false means payment was handed to
            // SDKManager.OtherPay, or the page must not be selected.
            isFormPaySelect = false;
            if (MySDKManager.SDKType == SDKChannelConstants.SDK_OFFICIAL_TW) 
            {
                SDKManager.instance.OtherPay();
                return false;
            }
            else if (MySDKManager.SDKType == SDKChannelConstants.SDK_GOOGLEPLAY_TW) 
            {
                // Players below level 15 on this channel always get the in-game page, whatever
                // G_PAY_MODE says.
                if (MeVo.instance.Level < 15)
                {
                    base.OpenView();
                    return true;
                }

                switch (GameConfig.G_PAY_MODE) 
                {
                    // Contain_Other opens the window but still returns false, so the callers do
                    // not switch to the pay page.
                    case GOOGLE_PAY_MODE.Contain_Other:
                        base.OpenView();
                        break;
                    case GOOGLE_PAY_MODE.NORMAL:
                        base.OpenView();
                        return true;
                    case GOOGLE_PAY_MODE.ONLY_OTHER:
                        SDKManager.instance.OtherPay();
                        break;
                }
                return false;
            }
            // Every SDK type not checked above uses the in-game page without opening anything
            // here.
            return true;
        }

        /// <summary>
        /// Opens the window on the pay tab. The flag lets onToggleChange skip the OnPayMode check
        /// once, until the next OnPayMode call clears it.
        /// </summary>
        public void PaySelectViewOpenPay() 
        {
            openType = OpenType.Pay;
            isFormPaySelect = true;
            base.OpenView();
        }
    }
}
