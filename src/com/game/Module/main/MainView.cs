using Assets.Scripts.com.game.module.Alchemy;
using Assets.Scripts.com.game.module.Alchemy.Wing;
using Assets.Scripts.com.game.module.Role.Goods;
using com.game.consts;
using com.game.module.battle;
using Com.Game.Module.Exchange;
using com.game.module.Mall;
using com.game.module.test;
using com.game.vo;
using Com.Game.Module.Chat;
using Com.Game.Module.Guild;
using Com.Game.Module.Role;
using Com.Game.Module.Trump;
using com.game.module.tiangong.view;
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

        /// <summary>The buttons of the screens that nothing on the main UI opens yet, each named after its screen.</summary>
        protected override void Init()
        {
            FindInChild<Button>("TrumpView").onClick = delegate { Singleton<TrumpView>.Instance.OpenView(); };
            FindInChild<Button>("TianGongView").onClick = delegate { Singleton<TianGongView>.Instance.OpenView(); };
            FindInChild<Button>("AllRentView").onClick = delegate
            {
                if (Singleton<AllRentView>.Instance.gameObject == null)
                {
                    ViewManager.LoadView("UI/Guild/AllRentView.assetbundle", ViewLayer.MiddleLayer, delegate(GameObject go) { Singleton<AllRentView>.Instance.gameObject = go; });
                }
                Singleton<AllRentView>.Instance.OpenView();
            };
            // The card of the last player who spoke in chat.
            FindInChild<Button>("SeeOtherInfoAlert").onClick = delegate(GameObject go)
            {
                ChatVo line = Singleton<ChatMode>.Instance.recMsgList.FindLast(vo => vo.senderId != MeVo.instance.Id);
                if (line != null)
                {
                    Singleton<SeeOtherInfoAlert>.Instance.OpenView(line.ToPlayerVo());
                }
            };
            FindInChild<Button>("ExchangeView").onClick = delegate(GameObject go) { ExchangeView.Instance.OpenViewForPvP(); };
            FindInChild<Button>("MallVipView").onClick = delegate(GameObject go)
            {
                MallShopView.Instance.OpenView(MallShopView.OpenType.Vip, StoreShopConst.StoreType.SHOPTYPE_ARENA);
            };
            FindInChild<Button>("AlchemyView").onClick = delegate(GameObject go) { AlchemyView.Instance.OpenView(); };
            FindInChild<Button>("GoodsView").onClick = delegate(GameObject go) { GoodsView.Instance.OpenView(); };
            FindInChild<Button>("WingView").onClick = delegate(GameObject go) { WingView.Instance.OpenView(); };
            FindInChild<Button>("FastGUITestView").onClick = delegate(GameObject go) { Singleton<FastGUITestView>.Instance.OpenView(); };
            // What the left panel's voice button shows while it records.
            MainLeftView.Instance.Begin(FindChild("soundBegin"));
        }

        /// <summary>
        /// The main UI's panels open with it, each on its child of the main UI: the money slot, the
        /// notices, the buttons at the top right, the chat lines and the task at the left; and the fight
        /// controls (BattleView) over the world.
        /// </summary>
        protected override void HandleAfterOpenView()
        {
            OpenPanel(MainTopLeftView.Instance, "topLeft");
            OpenPanel(MianBottomView.Instance, "bottom");
            OpenPanel(MainTopRightView.Instance, "topRight");
            OpenPanel(MainLeftView.Instance, "left");
            Singleton<BattleView>.Instance.OpenView();
        }

        private void OpenPanel<T>(BaseView<T> panel, string path) where T : new()
        {
            GameObject child = FindChild(path);
            if (panel.gameObject != child)
            {
                panel.gameObject = child;
            }
            panel.OpenView();
        }
    }
}
