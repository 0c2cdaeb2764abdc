/*
 * Drives the task-tracking panel: it binds the panel's label, button and guide object, and shows
 * the current task's description or a level warning. On click it either walks the player toward
 * the task's NPC or opens the task's copy. Both navigation and NPC markers read a trace string
 * split on '.', where the first part picks the kind ("n" or "fb") and later parts are parsed as
 * numbers. NPC markers are TaskNpcEffect components on NPC display objects: setting EffectId to
 * the task icon shows a marker and setting it to 0 hides it. Most methods rely on fields that Init
 * fills, so Init runs first.
 */
using System;
using com.game.module.test;
using UnityEngine;
using com.game.module.Task;
using com.game.manager;
using com.game.vo;
using com.game.module.Guide.GuideLogic;
using com.game.module.effect;
using com.game.Public.LocalVar;
using com.u3d.bases.display;
using com.game;
using com.game.module.map;
using com.game.autoroad;
using com.game.utils;
using Assets.Scripts.com.game.consts;

namespace Assets.Scripts.com.game.module.Task
{
    /// <summary>
    /// One shared instance, reached through Singleton&lt;TaskNavigator&gt;; its state is the panel
    /// references found in Init plus a saved description.
    /// </summary>
    class TaskNavigator : Singleton<TaskNavigator>
    {
        private GameObject taskGameObj;
        private UILabel lblNavigationText;
        private Button btnTask;
        /// <summary>
        /// Receives the task description when updateNavigationText runs while no label is bound.
        /// </summary>
        string missContent;
        public GameObject taskGuide;

        public TaskNavigator()
        {
        }

        /// <summary>
        /// Expects the panel root; the lookups assume children named "tips", "btn_renwu" and
        /// "taskGuide", with "GuideEffect" and "Arrow" under taskGuide.
        /// </summary>
        public void Init(GameObject obj)
        {
            taskGameObj = obj;
            lblNavigationText = NGUITools.FindInChild<UILabel>(taskGameObj, "tips");
            lblNavigationText.text = string.Empty;
            btnTask = NGUITools.FindInChild<Button>(taskGameObj, "btn_renwu");
            taskGuide = NGUITools.FindChild(taskGameObj, "taskGuide");
            // The guide effect goes on the NGUI layer and the arrow on TopUI, so each is drawn by
            // whichever camera renders that layer.
            NGUITools.SetLayer(NGUITools.FindChild(taskGuide, "GuideEffect"), LayerMask.NameToLayer("NGUI"));
            NGUITools.SetLayer(NGUITools.FindChild(taskGuide, "Arrow"), LayerMask.NameToLayer("TopUI"));
            btnTask.onClick = onNavigateClicked;
            if (missContent != null)
            {
            }

            // Asks the task model for task info only after the label and button are bound.
            Singleton<TaskModel>.Instance.GetTaskInfo();
        }


        /// <summary>
        /// A null task hides the panel, and nothing happens at all before Init.
        /// </summary>
        public void updateNavigationText(TaskVo task)
        {
            if (taskGameObj == null)
            {
                return;
            }

            if (task == null)
            {
                taskGameObj.SetActive(false);
                return;
            }

            // The panel stays hidden on maps of type bzdzzc and is shown on every other map.
            taskGameObj.SetActive(AppMap.Instance.mapParser.MapVo.type != (int)EnumMapType.bzdzzc);
            if (lblNavigationText != null)
            {
                lblNavigationText.text = TaskUtil.GetTaskDescribe(task);

                // The level field is parsed into an int array and only its first element counts as
                // the required level; for example, required 30 with player level 25 shows word
                // TaskNavigator_200 instead of the description.
                int taskLevel = StringUtils.GetStringToInt(task.SysTaskVo.level)[0];
                if (taskLevel > MeVo.instance.Level)
                {
                    lblNavigationText.text = LanguageManager.GetWord("TaskNavigator_200");
                }
                else
                {
                    lblNavigationText.text = TaskUtil.GetTaskDescribe(task);
                }
            }
            else
            {
                // Without a label, the description is kept in missContent instead.
                missContent = TaskUtil.GetTaskDescribe(task);
            }
        }

        public void OpenView()
        {
            // Re-shows the panel under the same map-type rule as updateNavigationText.
            if (taskGameObj != null)
            {
                taskGameObj.SetActive(AppMap.Instance.mapParser.MapVo.type != (int)EnumMapType.bzdzzc);
                if (missContent != null)
                {
                }
            }

        }

        public void CloseView()
        {
            if (taskGameObj != null)
            {
                taskGameObj.SetActive(false);
            }
        }

        /// <summary>
        /// Acts on the current main task only: if the player is under-leveled it routes them to
        /// help, otherwise it starts navigation from the task's trace string.
        /// </summary>
        public void onNavigateClicked(GameObject go)
        {
            TaskVo task = Singleton<TaskModel>.Instance.CurrentMainTaskVo;
            if (task == null)
            {
                return;
            }

            // 当前主线任务所需的等级超过了自己的等级
            int taskLevel = StringUtils.GetStringToInt(task.SysTaskVo.level)[0];
            if (taskLevel > MeVo.instance.Level)
            {
                // 打开指引界面寻求帮助。
                bool hasOpen = LocalVarManager.GetBool("Guild_View_Has_Open");
                // The first click starts guide 997 and stores a local flag, so later clicks open
                // UI guide 24 instead.
                if (!hasOpen)
                {
                    GuideManager.Instance.CurrentGuideType = 997;
                    GuideBase nowGuide = GuideManager.Instance.GetGuideLogic(997);
                    nowGuide.BeginGuide();
                    LocalVarManager.SetBool("Guild_View_Has_Open", true);
                }
                else
                {
                    UIGuideConst.openByUIGuideID(24, null);
                }

                // Returning here skips hiding taskGuide.
                return;
            }

            // 主线任务，不需要提示，要直接导航
            string navigateStr = TaskUtil.GetTraceInfo(task);
            // The parts are read as kind, map id and target; for example, "n.1001.50" on map 1001
            // walks to the NPC display found from the trace, while on another map it sets
            // CrossMapId to "50" and walks to MapPointDisplay.
            string[] s = navigateStr.Split('.');
            if (s[0] == "n") //n类型为NpcID
            {
                uint go2 = UInt32.Parse(s[1]);

                // 本地图，直接走到NPC
                if (go2 == AppMap.Instance.mapParser.MapId)
                {
                    // NeedGuideMainTask is cleared for a walk on this map and set for a copy.
                    Singleton<MapMode>.Instance.NeedGuideMainTask = false;

                    BaseDisplay display = TaskUtil.GetTaskDisplay(navigateStr);
                    // If the display or its object is missing, the method returns before taskGuide
                    // is hidden.
                    if (display == null)
                    {
                        return;
                    }

                    if (display.GoBase == null)
                    {
                        return;
                    }

                    AutoRoad.intance.moveTo(display);
                }
                else
                {
                    // 要去找其他地方的某个NPC。
                    AutoRoad.intance.CrossMapId = s[2];
                    AutoRoad.intance.moveTo(AppMap.Instance.MapPointDisplay);
                }
            }
            else if (s[0] == "fb")            // fb类型为副本ID
            {

                Singleton<MapMode>.Instance.NeedGuideMainTask = true;
                // For "fb", the third part is parsed as the copy id.
                uint copyId = uint.Parse(s[2]);
                Singleton<Com.Game.Module.Copy.CopyControl>.Instance.RunAndOpenCopy(copyId, false);
            }

            // Runs after every trace kind, including kinds matched by neither branch.
            taskGuide.SetActive(false);
        }

        // 为任务的NPC增加小图标
        public void SetNpcTaskEffect(BaseDisplay display)
        {
            if (display == null)
            {
                return;
            }

            if (display.GoBase == null)
            {
                return;
            }

            // Marks the given display only if it is the NPC named in the current trace on this
            // map; any other display is left as it is, so old markers are not cleared here.
            TaskVo task = Singleton<TaskModel>.Instance.CurrentMainTaskVo;
            if (task == null)
            {
                return;
            }

            string navigateStr = TaskUtil.GetTraceInfo(task);
            string[] s = navigateStr.Split('.');
            if (s[0] == "n") //n类型为NpcID
            {
            	uint go = UInt32.Parse(s[1]);

                // 本地图
                if (go == AppMap.Instance.mapParser.MapId)
                {
                    // The third trace part is compared with the display's id, so it names the NPC.
                    if (display.GetVo().Id == uint.Parse(s[2]))
                    {
                        // AddMissingComponent reuses an existing TaskNpcEffect, so a repeated call
                        // only changes its EffectId.
                        TaskNpcEffect effect =  display.GoBase.AddMissingComponent<TaskNpcEffect>();
                        effect.Display = display;
                        effect.EffectId = task.TaskIcon;
                    }
                }
            }
        }

        // 为本地图上与当前任务相关的NPC更新小图标
        public void UpdateNpcTaskEffect()
        {
            TaskVo task = Singleton<TaskModel>.Instance.CurrentMainTaskVo;
            if (task == null || task.SysTaskVo == null)
            {
                return;
            }

            // Zero means no change; an id stays zero when the trace kind is not "n" or the NPC is
            // on another map.
            uint remoNpcId = 0;
            uint addNpcId = 0;
            switch (task.Statu)
            {
                // Unaccepted: mark the NPC from the accept trace.
                case TaskStatu.StatuUnAccept:
                    string strnavi = task.SysTaskVo.trace_accept;
                    string[] str = strnavi.Split('.');
                    if (str[0] == "n")
                    {
                        uint go = UInt32.Parse(str[1]);
                        if (go == AppMap.Instance.mapParser.MapId)
                        {
                            addNpcId = UInt32.Parse(str[2]);
                        }
                    }
                    break;

                case TaskStatu.StatuAccepted:
                    // If the task can be committed, the NPC from the uncommitted trace loses its
                    // marker and the commit-trace NPC gains it; if not, the accept NPC loses its
                    // marker.
                    if (task.CanCommit)
                    {
                        strnavi = task.SysTaskVo.trace_uncom;
                        str = strnavi.Split('.');
                        if (str[0] == "n")
                        {
                            uint go = UInt32.Parse(str[1]);
                            if (go == AppMap.Instance.mapParser.MapId)
                            {
                                remoNpcId = UInt32.Parse(str[2]);
                            }
                        }

                        strnavi = task.SysTaskVo.trace_com;
                        str = strnavi.Split('.');
                        if (str[0] == "n")
                        {
                            uint go = UInt32.Parse(str[1]);
                            if (go == AppMap.Instance.mapParser.MapId)
                            {
                                addNpcId = UInt32.Parse(str[2]);
                            }
                        }
                    }
                    else
                    {
                        strnavi = task.SysTaskVo.trace_accept;
                        str = strnavi.Split('.');
                        if (str[0] == "n")
                        {
                            uint go = UInt32.Parse(str[1]);
                            if (go == AppMap.Instance.mapParser.MapId)
                            {
                                remoNpcId = UInt32.Parse(str[2]);
                            }
                        }
                    }
                    break;

                // Finished: only clear the commit NPC's marker.
                case TaskStatu.StatuFinished:
                    strnavi = task.SysTaskVo.trace_com;
                    str = strnavi.Split('.');
                    if (str[0] == "n")
                    {
                        uint go = UInt32.Parse(str[1]);
                        if (go == AppMap.Instance.mapParser.MapId)
                        {
                            remoNpcId = UInt32.Parse(str[2]);
                        }
                    }
                    break;
            };

            // Clearing runs before adding, so when both ids name the same NPC, that NPC ends up
            // marked.
            if (remoNpcId > 0)
            {
                BaseDisplay display = AppMap.Instance.GetNpcDisplay(remoNpcId);
                if(display != null && display.GoBase != null)
                {
                	TaskNpcEffect effect = display.GoBase.AddMissingComponent<TaskNpcEffect>();
                    effect.Display = display;
                    // An EffectId of 0 hides the existing marker without creating a new one.
                    effect.EffectId = 0;
                }
            }

            if (addNpcId > 0)
            {
                BaseDisplay display = AppMap.Instance.GetNpcDisplay(addNpcId);
                if (display != null && display.GoBase != null)
                {
                    TaskNpcEffect effect = display.GoBase.AddMissingComponent<TaskNpcEffect>();
                	effect.Display = display;
                	effect.EffectId = task.TaskIcon;
                }
            }
        }

    }
}
