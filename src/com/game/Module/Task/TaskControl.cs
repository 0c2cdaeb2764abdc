using com.game.module.test;

namespace com.game.module.Task
{
    /// <summary>
    /// The network side of the tasks, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class TaskControl : BaseControl<TaskControl>
    {
    }
}
