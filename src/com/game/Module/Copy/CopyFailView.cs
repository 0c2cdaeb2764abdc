using com.game.module.test;

namespace Com.Game.Module.Copy
{
    /// <summary>
    /// The screen of a lost dungeon. ReviveReturnCity leaves the dungeon: the server brings the
    /// player back to the city, alive.
    /// </summary>
    public class CopyFailView : BaseView<CopyFailView>
    {
        public override string url
        {
            get { return "UI/Copy/CopyFailView.assetbundle"; }
        }

        public void ReviveReturnCity()
        {
            Singleton<CopyMode>.Instance.ApplyQuitCopy();
            CloseView();
        }
    }
}
