using com.game.module.test;

namespace Com.Game.Module.Activity
{
    /// <summary>The gift screen's code redemption tab, a sub-panel on the child ActivityView hands it.</summary>
    public class CdKeyView : BaseView<CdKeyView>
    {
        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }
    }
}
