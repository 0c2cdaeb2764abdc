using System.IO;
using com.game.module.test;
using Proto;

namespace com.game.module.Task
{
    /// <summary>
    /// The player's tasks: the current main task (CurrentMainTaskVo, from the server's 6.1; null when
    /// there is none). TaskCopyMapId is the dungeon stage the current main task leads to (0: none);
    /// the dungeon map opens at its chapter and points at it.
    /// </summary>
    public class TaskModel : BaseMode<TaskModel>
    {
        /// <summary>DataUpdate code: the current main task changed.</summary>
        public const int MAIN_TASK_CHANGE = 1;
        /// <summary>DataUpdate code: the player is to be led to the main task's next step at once.</summary>
        public const int TRIGGLE_AUTO_GUIDE_TASK = 2;

        public uint TaskCopyMapId;

        public TaskVo CurrentMainTaskVo { get; private set; }

        /// <summary>Asks the server for the player's tasks (6.1).</summary>
        public void GetTaskInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_6.write_6_1(stream);
            AppNet.gameNet.send(stream, 6, 1);
        }

        /// <summary>Takes the current main task (null: none) and tells the views.</summary>
        public void SetMainTask(TaskVo task)
        {
            CurrentMainTaskVo = task;
            TaskCopyMapId = 0;
            if (task != null)
            {
                string[] s = TaskUtil.GetTraceInfo(task).Split('.');
                if (s[0] == "fb")
                {
                    TaskCopyMapId = uint.Parse(s[2]);
                }
            }
            DataUpdate(MAIN_TASK_CHANGE);
        }
    }
}
