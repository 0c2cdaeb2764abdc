using com.game.module.test;

namespace Com.Game.Module.Treasure
{
    /// <summary>
    /// The network side of the treasure activity, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class TreasureControl : BaseControl<TreasureControl>
    {
    }
}
