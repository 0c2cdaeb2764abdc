/*
 * Shows a payment-channel picker. Init finds the close button and five channel buttons by child
 * name and attaches their handlers. Each channel handler closes the view, writes its channel
 * string into the shared PayView singleton's PayChannel, then runs the callback handed to
 * OpenView. The callback lives in a field, so the caller is only notified if OpenView supplied
 * one; a null callback just skips notification.
 */
namespace com.game.module.PaySelect
{
    using com.game.consts;
    using com.game.module.Mall;
    using com.game.module.test;
    using com.game.start;
    using UnityEngine;

    public class PaySelectView : BaseView<PaySelectView>
    {
        private Button GooglePayBtn;
        private Button MolPayBtn;
        private Button OneTwoPayBtn;
        private Button TrueMoneyPayBtn;
        private Button SmsPayBtn;
        /// <summary>
        /// Set by OpenView and run after a channel is chosen; may be null.
        /// </summary>
        public EventDelegate.Callback SelectCallback;

        public override void CloseView()
        {
            base.CloseView();
        }

        protected override void Init()
        {
            this.FindInChild<Button>("btn_close").onClick = delegate (GameObject e) {
                this.CloseView();
            };
            this.GooglePayBtn = this.FindInChild<Button>("GooglePayBtn");
            // Lookups use the prefab's child object names, which differ from the field names, so
            // they must match the asset.
            this.MolPayBtn = this.FindInChild<Button>("MobPayBtn");
            this.OneTwoPayBtn = this.FindInChild<Button>("12Call");
            this.TrueMoneyPayBtn = this.FindInChild<Button>("truemoney");
            this.SmsPayBtn = this.FindInChild<Button>("sms");
            this.GooglePayBtn.onClick = new UIWidgetContainer.VoidDelegate(this.OnGooglePayBtnClick);
            this.MolPayBtn.onClick = new UIWidgetContainer.VoidDelegate(this.OnMolPayBtnClick);
            OneTwoPayBtn.onClick = new UIWidgetContainer.VoidDelegate(OneTwoPayBtnClick);
            TrueMoneyPayBtn.onClick = new UIWidgetContainer.VoidDelegate(TrueMoneyPayBtnClick);
            SmsPayBtn.onClick = new UIWidgetContainer.VoidDelegate(SmsPayBtnClick);
            // Google Pay is hidden for the two SDK types checked here and shown for any other, and
            // this is decided again on each Init.
            if ((AppStart.SDKType == GameConst.SDK_TCL_ENG) || (AppStart.SDKType == GameConst.SDK_APUS_ENG))
            {
                this.GooglePayBtn.SetActive(false);
            }
            else
            {
                this.GooglePayBtn.SetActive(true);
            }
        }

        private void OnGooglePayBtnClick(GameObject go)
        {
            this.CloseView();
            // PayChannel is written before the callback runs, so the callback can read the chosen
            // channel from the PayView singleton.
            Singleton<PayView>.Instance.PayChannel = "google";
            if (this.SelectCallback != null)
            {
                this.SelectCallback();
            }
        }

        public void OpenView(EventDelegate.Callback callback)
        {
            // Stored before the view opens; a later OpenView call replaces any earlier callback.
            this.SelectCallback = callback;
            base.OpenView();
        }

        private void OnMolPayBtnClick(GameObject go)
        {
            this.CloseView();
            Singleton<PayView>.Instance.PayChannel = "mol";
            if (this.SelectCallback != null)
            {
                this.SelectCallback();
            }
        }
        

        private void OneTwoPayBtnClick(GameObject go)
        {
            this.CloseView();
            Singleton<PayView>.Instance.PayChannel = "12Call";
            if (SelectCallback != null)
            {
                SelectCallback();
            }
        }

        private void TrueMoneyPayBtnClick(GameObject go)
        {
            this.CloseView();
            Singleton<PayView>.Instance.PayChannel = "trueMoney";
            if (SelectCallback != null)
            {
                SelectCallback();
            }
        }

        private void SmsPayBtnClick(GameObject go)
        {
            this.CloseView();
            Singleton<PayView>.Instance.PayChannel = "SMS";
            if (SelectCallback != null)
            {
                SelectCallback();
            }
        }

        public override bool isDestroy
        {
            get
            {
                return true;
            }
        }

        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.TopLayer;
            }
        }

        public override string url
        {
            get
            {
                return "UI/Pay/PaySelectView.assetbundle";
            }
        }
    }
}
