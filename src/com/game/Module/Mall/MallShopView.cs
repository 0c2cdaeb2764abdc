using com.game.consts;
using com.game.module.test;
using UnityEngine;

namespace com.game.module.Mall
{
    /// <summary>
    /// The mall's shop window. Its tabs hold the currency shops (ConversionView, on its child
    /// "conversion"); OpenView(type, storeType) opens on the tab of type, at the shop of storeType.
    /// </summary>
    class MallShopView : BaseView<MallShopView>
    {
        public enum OpenType
        {
            Conversion
        }

        private OpenType openType;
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
            openType = type;
            this.storeType = storeType;
            OpenView();
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
            ConversionView.Instance.gameObject = FindChild("conversion");
        }

        protected override void HandleAfterOpenView()
        {
            // The plain open first finds the tabs (Init), which OpenView(storeType) then sets.
            ConversionView.Instance.OpenView();
            ConversionView.Instance.OpenView(storeType);
        }

        protected override void HandleBeforeCloseView()
        {
            ConversionView.Instance.CloseView();
        }

        /// <summary>The tabs' objects go with the window's, so the next open builds them anew.</summary>
        public override void Destroy()
        {
            ConversionView.Instance.Clear();
        }
    }
}
