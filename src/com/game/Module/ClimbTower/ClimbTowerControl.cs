using com.game.module.test;

namespace Com.Game.Module.ClimbTower
{
    /// <summary>
    /// The network side of the sky arena (climb tower), created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class ClimbTowerControl : BaseControl<ClimbTowerControl>
    {
    }
}
