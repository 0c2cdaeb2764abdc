using com.game.module.test;

namespace Com.Game.Module.GoldSilverIsland
{
    /// <summary>
    /// The network side of the gold and silver island activity, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class GoldSilverIslandControl : BaseControl<GoldSilverIslandControl>
    {
    }
}
