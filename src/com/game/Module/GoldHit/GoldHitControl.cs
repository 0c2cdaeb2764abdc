using com.game.module.test;

namespace Com.Game.Module.GoldHit
{
    /// <summary>
    /// The network side of the gold hit activity, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class GoldHitControl : BaseControl<GoldHitControl>
    {
    }
}
