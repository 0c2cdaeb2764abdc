using com.game.module.test;

namespace Com.Game.Module.Adventure
{
    /// <summary>
    /// The adventures' main screen; AdventureControl closes it with the other adventure screens.
    /// </summary>
    public class AdventureMainView : BaseView<AdventureMainView>
    {
        public override string url
        {
            get { return "UI/Adventure/AdventureMainView.assetbundle"; }
        }
    }
}
