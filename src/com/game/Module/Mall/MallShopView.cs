using com.game.consts;
using com.game.module.test;
using UnityEngine;

namespace com.game.module.Mall
{
    /// <summary>
    /// The mall's shop window, two tabs: the VIP offers (MallVipView, on its child "vip") and the
    /// currency shops (ConversionView, on "conversion"). OpenView(type, storeType) opens on the tab
    /// of type, the currency shops at the shop of storeType.
    /// </summary>
    class MallShopView : BaseView<MallShopView>
    {
        public enum OpenType
        {
            Vip,
            Conversion
        }

        private UIToggle tabVip;
        private UIToggle tabConversion;
        private StoreShopConst.StoreType storeType;

        public override string url
        {
            get { return "UI/Mall/MallShopView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.TopLayer; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        public void OpenView(OpenType type, StoreShopConst.StoreType storeType)
        {
            this.storeType = storeType;
            OpenView();
            (type == OpenType.Vip ? tabVip : tabConversion).value = true;
            ShowTab(type);
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
            MallVipView.Instance.gameObject = FindChild("vip");
            ConversionView.Instance.gameObject = FindChild("conversion");
            tabVip = FindInChild<UIToggle>("tab/vip");
            tabConversion = FindInChild<UIToggle>("tab/conversion");
            tabVip.onStateChange = delegate(bool state)
            {
                if (state)
                {
                    ShowTab(OpenType.Vip);
                }
            };
            tabConversion.onStateChange = delegate(bool state)
            {
                if (state)
                {
                    ShowTab(OpenType.Conversion);
                }
            };
        }

        private void ShowTab(OpenType type)
        {
            if (type == OpenType.Vip)
            {
                ConversionView.Instance.CloseView();
                // The offers' replies come through MallControl, which AppFacde creates once the
                // player is in the world; until AppFacde builds, the tab creates it.
                MallControl.Instance.ToString();
                MallVipView.Instance.OpenView();
            }
            else
            {
                MallVipView.Instance.CloseView();
                // The plain open first finds the tabs (Init), which OpenView(storeType) then sets.
                ConversionView.Instance.OpenView();
                ConversionView.Instance.OpenView(storeType);
            }
        }

        protected override void HandleBeforeCloseView()
        {
            MallVipView.Instance.CloseView();
            ConversionView.Instance.CloseView();
        }

        /// <summary>The tabs' objects go with the window's, so the next open builds them anew.</summary>
        public override void Destroy()
        {
            MallVipView.Instance.Clear();
            ConversionView.Instance.Clear();
        }
    }
}
