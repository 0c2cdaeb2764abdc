/*
 * A tabbed store container whose five toggles each stand for one store type. Selecting a tab opens
 * the shared StoreShopView singleton on that type. Init binds that singleton to this view's
 * "StoreView" child, so the store contents render inside this view. OpenView(shopType) switches on
 * the matching tab before opening. Closing, clearing and destroying this view are all passed on to
 * StoreShopView.
 */
using com.game.consts;
using com.game.module.Store;
using com.game.module.test;
using UnityEngine;

namespace com.game.module.Mall
{
    class ConversionView : BaseView<ConversionView>
    {
        public UIToggle toggle1;
        public UIToggle toggle2;
        public UIToggle toggle3;
        public UIToggle toggle4;
        public UIToggle toggle5;

        /// <summary>
        /// Default store type, replaced on each call to OpenView(shopType).
        /// </summary>
        public StoreShopConst.StoreType openType = StoreShopConst.StoreType.SHOPTYPE_PVPDUEL;
        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.NoneLayer;
            }
        }

        public override bool isDestroy
        {
            get
            {
                return false;
            }
        }

        protected override void Init()
        {
            toggle1 = FindInChild<UIToggle>("tab/scrollview/Grid/toggle1");
            toggle2 = FindInChild<UIToggle>("tab/scrollview/Grid/toggle2");
            toggle3 = FindInChild<UIToggle>("tab/scrollview/Grid/toggle3");
            toggle4 = FindInChild<UIToggle>("tab/scrollview/Grid/toggle4");
            toggle5 = FindInChild<UIToggle>("tab/scrollview/Grid/toggle5");

            toggle1.onStateChange = onToggleChange;
            toggle2.onStateChange = onToggleChange;
            toggle3.onStateChange = onToggleChange;
            toggle4.onStateChange = onToggleChange;
            toggle5.onStateChange = onToggleChange;


            // Must run before setTabView asks StoreShopView to open, so the store draws into this
            // view's child object.
            Singleton<StoreShopView>.Instance.gameObject = FindChild("StoreView");
        }

        public void OpenView(StoreShopConst.StoreType shopType)
        {
            openType = shopType;
            // Only the five listed types select a tab. Any other type leaves the toggles as they
            // were, so setTabView shows whichever tab is already on.
            switch (openType)
            {
                case StoreShopConst.StoreType.SHOPTYPE_ARENA:
                    toggle1.startsActive = true;
                    toggle1.value = true;
                    break;
                case StoreShopConst.StoreType.SHOPTYPE_PVPDUEL:
                    toggle2.startsActive = true;
                    toggle2.value = true;
                    break;
                case StoreShopConst.StoreType.SHOPTYPE_WANGXIANTAI:
                    toggle3.startsActive = true;
                    toggle3.value = true;
                    break;
                case StoreShopConst.StoreType.SHOPTYPE_YUANZHENG:
                    toggle4.startsActive = true;
                    toggle4.value = true;
                    break;
                case StoreShopConst.StoreType.SHOPTYPE_GUILD:
                    toggle5.startsActive = true;
                    toggle5.value = true;
                    break;
            }
            OpenView();
        }

        protected override void HandleAfterOpenView()
        {
            setTabView();
        }

        protected override void HandleBeforeCloseView()
        {
            Singleton<StoreShopView>.Instance.CloseView();
        }

        /// <summary>
        /// Only a toggle turning on refreshes the store; a tab turning off is ignored, so the store
        /// is not reopened for the tab being left.
        /// </summary>
        private void onToggleChange(bool state)
        {
            if (state)
            {
                setTabView();
            }
        }

        /// <summary>
        /// Tests the toggles in order 1 to 5 and opens the first one that is on; if none is on,
        /// nothing is opened. For example, OpenView(SHOPTYPE_WANGXIANTAI) turns on toggle3, and
        /// with toggles 1 and 2 off, the store opens on that type.
        /// </summary>
        private void setTabView()
        {
            if (toggle1.value)
            {
                Singleton<StoreShopView>.Instance.OpenView(StoreShopConst.StoreType.SHOPTYPE_ARENA);
            }
            else if (toggle2.value)
            {
                Singleton<StoreShopView>.Instance.OpenView(StoreShopConst.StoreType.SHOPTYPE_PVPDUEL);

            }
            else if (toggle3.value)
            {
                Singleton<StoreShopView>.Instance.OpenView(StoreShopConst.StoreType.SHOPTYPE_WANGXIANTAI);

            }
            else if (toggle4.value)
            {
                Singleton<StoreShopView>.Instance.OpenView(StoreShopConst.StoreType.SHOPTYPE_YUANZHENG);

            }
            else if (toggle5.value)
            {
                Singleton<StoreShopView>.Instance.OpenView(StoreShopConst.StoreType.SHOPTYPE_GUILD);
            }
        }

        /// <summary>
        /// The inner store view is cleared first, so its state is not left over when this view is
        /// reused.
        /// </summary>
        public override void Clear()
        {
            Singleton<StoreShopView>.Instance.Clear();
            base.Clear();
        }

        public override void Destroy()
        {
            // Clears the shared store view here as well, because the StoreShopView singleton
            // outlives this view.
            Singleton<StoreShopView>.Instance.Clear();
            base.Destroy();
        }
    }
}
