using com.game.data;
using com.game.manager;

namespace com.game.module.Task
{
    /// <summary>
    /// A task of the player as the server sends it (6.1), with its config row.
    /// </summary>
    public class TaskVo
    {
        /// <summary>The effect over the NPC who gives a task not taken yet.</summary>
        public const int ICON_ACCEPT = 20001;
        /// <summary>The effect over the NPC a task whose goal is met is handed in to.</summary>
        public const int ICON_COMMIT = 20002;

        public uint TaskId;
        public TaskStatu Statu;
        /// <summary>True once the goal of a taken task is met: it can be handed in.</summary>
        public bool CanCommit;

        public SysTaskVo SysTaskVo
        {
            get { return BaseDataMgr.instance.GetDataById<SysTaskVo>(TaskId); }
        }

        /// <summary>The effect over the NPC the task leads to now.</summary>
        public int TaskIcon
        {
            get { return Statu == TaskStatu.StatuUnAccept ? ICON_ACCEPT : ICON_COMMIT; }
        }
    }
}
