using com.game.module.test;

namespace Com.Game.Module.GuardShengZong
{
    /// <summary>
    /// The network side of the guard activity, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class GuardControl : BaseControl<GuardControl>
    {
    }
}
