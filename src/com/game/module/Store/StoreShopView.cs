using com.game.consts;
using com.game.manager;
using com.game.module.test;

namespace com.game.module.Store
{
    /// <summary>
    /// One shop page: OpenView(type) shows the shop of that type under its name ("title"). It opens
    /// on its own, or inside a view that hands it its gameObject (ConversionView's tabs).
    /// </summary>
    public class StoreShopView : BaseView<StoreShopView>
    {
        public StoreShopConst.StoreType storeType = StoreShopConst.StoreType.SHOPTYPE_GERNAL;

        public override string url
        {
            get { return "UI/Store/StoreShopView.assetbundle"; }
        }

        public void OpenView(StoreShopConst.StoreType type)
        {
            storeType = type;
            OpenView();
        }

        protected override void HandleAfterOpenView()
        {
            FindInChild<UILabel>("title").text = LanguageManager.GetWord("StoreShopView_" + (int)storeType);
        }
    }
}
