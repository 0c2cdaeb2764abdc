using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.GuardShengZong
{
    /// <summary>
    /// The guard (defend the sect) activity's screen, opened from the trials hub by a guild member.
    /// </summary>
    public class GuardMainView : BaseView<GuardMainView>
    {
        public override string url
        {
            get { return "UI/GuardShengZong/GuardMainView.assetbundle"; }
        }

        public override ViewType viewType
        {
            get { return ViewType.CityView; }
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
