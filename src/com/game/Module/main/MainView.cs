using Assets.Scripts.com.game.module.Alchemy;
using Assets.Scripts.com.game.module.Alchemy.Wing;
using Assets.Scripts.com.game.module.Role.Goods;
using com.game.consts;
using Com.Game.Module.Exchange;
using com.game.module.Mall;
using com.game.module.test;
using UnityEngine;

namespace com.game.module.main
{
    /// <summary>
    /// The main UI of the world.
    /// </summary>
    public class MainView : BaseView<MainView>
    {
        public override string url
        {
            get { return "UI/Main/MainView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        /// <summary>Closes the menu of actions on a clicked role.</summary>
        public void CloseRoleMenu()
        {
            if (gameObject != null)
            {
                FindChild("roleMenu").SetActive(false);
            }
        }

        /// <summary>The buttons of the screens that nothing opens yet, each named after its screen.</summary>
        protected override void Init()
        {
            FindInChild<Button>("ExchangeView").onClick = delegate(GameObject go) { ExchangeView.Instance.OpenViewForPvP(); };
            FindInChild<Button>("MallVipView").onClick = delegate(GameObject go)
            {
                MallShopView.Instance.OpenView(MallShopView.OpenType.Vip, StoreShopConst.StoreType.SHOPTYPE_ARENA);
            };
            FindInChild<Button>("AlchemyView").onClick = delegate(GameObject go) { AlchemyView.Instance.OpenView(); };
            FindInChild<Button>("GoodsView").onClick = delegate(GameObject go) { GoodsView.Instance.OpenView(); };
            FindInChild<Button>("WingView").onClick = delegate(GameObject go) { WingView.Instance.OpenView(); };
        }
    }
}
