using com.game.manager;
using com.u3d.bases.display;

namespace com.game.module.Task
{
    /// <summary>
    /// Reads a task's config: where it leads now (its trace, "type.map.target": "n.1001.3001" NPC
    /// 3001 on map 1001, "fb.1001.20001" dungeon stage 20001) and the words that tell it.
    /// </summary>
    public class TaskUtil
    {
        /// <summary>The step of the task: 0 to take, 1 under way, 2 to hand in, 3 handed in.</summary>
        public static int GetTaskTriggerType(TaskVo task)
        {
            switch (task.Statu)
            {
                case TaskStatu.StatuUnAccept:
                    return 0;
                case TaskStatu.StatuAccepted:
                    return task.CanCommit ? 2 : 1;
                default:
                    return 3;
            }
        }

        /// <summary>The trace of the task's step: where it is taken, its goal, or where it is handed in.</summary>
        public static string GetTraceInfo(TaskVo task)
        {
            switch (GetTaskTriggerType(task))
            {
                case 0:
                    return task.SysTaskVo.trace_accept;
                case 1:
                    return task.SysTaskVo.trace_uncom;
                default:
                    return task.SysTaskVo.trace_com;
            }
        }

        /// <summary>The tracker's line: the task's name and its step.</summary>
        public static string GetTaskDescribe(TaskVo task)
        {
            return LanguageManager.GetWord("TaskUtil_" + GetTaskTriggerType(task), task.SysTaskVo.name);
        }

        /// <summary>The NPC on this map that an "n" trace names, or null.</summary>
        public static BaseDisplay GetTaskDisplay(string trace)
        {
            string[] s = trace.Split('.');
            return AppMap.Instance.GetNpcDisplay(uint.Parse(s[2]));
        }
    }
}
