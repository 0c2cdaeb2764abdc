using com.game.module.test;

namespace com.game.module.InvestPlan
{
    /// <summary>
    /// The invest plan's window (the main UI's activity list), opened on one of its pages (a child
    /// named after its OpenType); the close button closes it.
    /// </summary>
    public class InvestPlanMainView : BaseView<InvestPlanMainView>
    {
        public enum OpenType
        {
            Investplan
        }

        private OpenType openType;

        public override string url
        {
            get { return "UI/InvestPlan/InvestPlanMainView.assetbundle"; }
        }

        public void OpenView(OpenType type)
        {
            openType = type;
            OpenView();
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            FindChild(openType.ToString()).SetActive(true);
        }
    }
}
