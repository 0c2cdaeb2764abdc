using com.game.module.test;
using Com.Game.Module.Guild;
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
        }
    }
}
