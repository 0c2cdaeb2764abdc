using com.game.module.test;

namespace com.game.Module.Title
{
    /// <summary>
    /// The titles window (the main UI's title button, once function 66 is open); the close button
    /// closes it.
    /// </summary>
    public class TitleView : BaseView<TitleView>
    {
        public override string url
        {
            get { return "UI/Title/TitleView.assetbundle"; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate { CloseView(); };
        }
    }
}
