using com.game.module.test;

namespace com.game.module.main
{
    /// <summary>
    /// The list of the benefits or of the activities (the main UI's buttons), each on its page
    /// ("benefit", "activity"); the close button closes it.
    /// </summary>
    public class MainActivityListView : BaseView<MainActivityListView>
    {
        private bool benefit;

        public override string url
        {
            get { return "UI/Main/MainActivityListView.assetbundle"; }
        }

        public void openBenefitView()
        {
            benefit = true;
            OpenView();
        }

        public void openActivityView()
        {
            benefit = false;
            OpenView();
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            FindChild("benefit").SetActive(benefit);
            FindChild("activity").SetActive(!benefit);
        }
    }
}
