using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.FiveRefine
{
    /// <summary>
    /// The five-element trial's screen: the energy ("energy", out of 200). Opening it asks for the
    /// trial's stages.
    /// </summary>
    public class FiveRefineView : BaseView<FiveRefineView>
    {
        public override string url
        {
            get { return "UI/FiveRefine/FiveRefineView.assetbundle"; }
        }

        public override ViewType viewType
        {
            get { return ViewType.CityView; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
        }

        public override void RegisterUpdateHandler()
        {
            FiveRefineMode.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            FiveRefineMode.Instance.dataUpdated -= DataUpdated;
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<ExperienceView>.Instance.CloseView();
            ShowEnergy();
            FiveRefineMode.Instance.RequestRefineInfo();
        }

        public override void DataUpdated(object sender, int code)
        {
            if (code == FiveRefineMode.Instance.UPDATE_ENERGY)
            {
                ShowEnergy();
            }
        }

        private void ShowEnergy()
        {
            FindInChild<UILabel>("energy").text = FiveRefineMode.Instance.CurEnergy + "/" + FiveRefineMode.MaxEnergy;
        }
    }
}
