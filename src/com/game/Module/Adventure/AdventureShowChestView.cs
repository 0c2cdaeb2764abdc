using com.game.module.test;

namespace Com.Game.Module.Adventure
{
    /// <summary>
    /// The adventure chest's screen; AdventureControl closes it with the other adventure screens.
    /// </summary>
    public class AdventureShowChestView : BaseView<AdventureShowChestView>
    {
        public override string url
        {
            get { return "UI/Adventure/AdventureShowChestView.assetbundle"; }
        }
    }
}
