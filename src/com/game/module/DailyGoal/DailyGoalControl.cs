using com.game.module.test;

namespace com.game.module.DailyGoal
{
    /// <summary>
    /// The network side of the daily goals, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class DailyGoalControl : BaseControl<DailyGoalControl>
    {
    }
}
