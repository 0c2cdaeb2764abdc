using com.game.module.test;

namespace Com.Game.Module.LuckDraw
{
    /// <summary>
    /// The treasure pavilion's window (the main UI's treasure button); the close button closes it.
    /// </summary>
    public class LuckDrawView : BaseView<LuckDrawView>
    {
        public override string url
        {
            get { return "UI/LuckDraw/LuckDrawView.assetbundle"; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate { CloseView(); };
        }
    }
}
