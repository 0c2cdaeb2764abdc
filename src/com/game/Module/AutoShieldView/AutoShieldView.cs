using com.game.module.test;

namespace Com.Game.Module.AutoShieldView
{
    /// <summary>
    /// The cover over the screen while the player is walked somewhere on his own.
    /// </summary>
    public class AutoShieldView : BaseView<AutoShieldView>
    {
        public override string url
        {
            get { return "UI/AutoShield/AutoShieldView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.TopLayer; }
        }
    }
}
