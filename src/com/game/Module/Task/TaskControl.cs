using Assets.Scripts.com.game.module.Task;
using com.game.module.main;
using com.game.module.map;
using com.game.module.test;
using com.net.interfaces;
using Proto;

namespace com.game.module.Task
{
    /// <summary>
    /// The tasks' reply (6.1, also pushed when the main task changes): the current main task goes to
    /// TaskModel, the tracker shows it, the NPCs of this map show its icon and the main UI shows the
    /// buttons its progress opens (SysGuideVo). Back in a city from the dungeon the task sent the
    /// player to, the player is led to its next step.
    /// </summary>
    public class TaskControl : BaseControl<TaskControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("1537", Fun_6_1);
        }

        private void Fun_6_1(INetData data)
        {
            TaskInfoMsg_6_1 msg = new TaskInfoMsg_6_1();
            msg.read(data.GetMemoryStream());
            TaskVo task = msg.taskId == 0 ? null : new TaskVo { TaskId = msg.taskId, Statu = (TaskStatu)msg.statu, CanCommit = msg.canCommit };
            TaskModel model = Singleton<TaskModel>.Instance;
            model.SetMainTask(task);
            TaskNavigator.Instance.updateNavigationText(task);
            TaskNavigator.Instance.UpdateNpcTaskEffect();
            if (MainTopRightView.Instance.IsOpened)
            {
                MainTopRightView.Instance.UpdateButtonOpenStatus(true);
                MainTopRightView.Instance.UpdateButtonOpenStatus(false);
            }
            if (task != null && Singleton<MapMode>.Instance.NeedGuideMainTask && MapControl.isCityMap)
            {
                model.DataUpdate(TaskModel.TRIGGLE_AUTO_GUIDE_TASK);
            }
        }
    }
}
