using com.game.module.test;

namespace com.game.module.Task
{
    /// <summary>
    /// The player's tasks. TaskCopyMapId is the dungeon stage the current main task leads to (0:
    /// none); the dungeon map opens at its chapter and points at it.
    /// </summary>
    public class TaskModel : BaseMode<TaskModel>
    {
        public uint TaskCopyMapId;
    }
}
