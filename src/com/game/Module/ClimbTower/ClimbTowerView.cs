using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.ClimbTower
{
    /// <summary>
    /// The tower trial's screen, opened from the trials hub.
    /// </summary>
    public class ClimbTowerView : BaseView<ClimbTowerView>
    {
        public override string url
        {
            get { return "UI/ClimbTower/ClimbTowerView.assetbundle"; }
        }

        public override ViewType viewType
        {
            get { return ViewType.CityView; }
        }

        /// <summary>Opens the screen; the hub passes false (not coming back from a floor's fight).</summary>
        public void OpenView(bool afterFight)
        {
            base.OpenView();
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<ExperienceView>.Instance.CloseView();
        }
    }
}
