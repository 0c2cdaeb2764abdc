using com.game.module.test;

namespace com.game.Module.Title
{
    /// <summary>
    /// The titles window (the main UI's title button, from level 66's function on); the close button closes it.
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
