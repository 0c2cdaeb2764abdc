/*
 * Checks the main UI of a logged-in player in the shared game by clicking its widgets and feeding
 * it server messages. The constructor puts function mode to normal through the server's key-string
 * settings, empties the wing info, clears the main view and its chat pool and logs in through
 * WorldTests. Dispose puts back the mode and wing info saved in the fields, clears the task,
 * guide, route and chat state the tests set, closes every view and logs in again. Helpers build
 * message bodies with proto_util and pass them to WorldTests.Receive, and tests let time pass with
 * PlayerLoop.Run at 30 frames a second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Plugins.SDKManager;
using Assets.Scripts.com.game.module.Alchemy.Wing;
using com.game;
using com.game.autoroad;
using com.game.module.GiftLuckyRoulette;
using com.game.module.Guide;
using com.game.module.InvestPlan;
using com.game.module.LoginAward;
using com.game.module.Mail;
using com.game.module.Mall;
using com.game.module.Store;
using com.game.module.Task;
using com.game.module.TurnPlate;
using com.game.module.main;
using com.game.module.map;
using com.game.module.test;
using com.game.Module.Title;
using com.game.Public.LocalVar;
using com.game.vo;
using Com.Game.Module.Activity;
using Com.Game.Module.Arena;
using Com.Game.Module.Chat;
using Com.Game.Module.Copy;
using Com.Game.Module.Friend;
using Com.Game.Module.LuckDraw;
using Com.Game.Module.PvpDuel;
using Com.Game.Module.SystemSetting;
using Com.Game.Module.TopList;
using PCustomDataType;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The main UI: the top right panel's buttons and red dots, the chat lines and the quest tracker
    /// of the left panel, and the tracker's next step for a task.
    /// </summary>
    public class MainButtonsTests : IDisposable
    {
        private const string Top = "NoneLayer/MainView/topRight/";
        private const string Row = Top + "horizontal/";
        /// <summary>
        /// The function grid under btn_gongneng; a red dot on one of its buttons also shows on
        /// btn_gongneng's own dot.
        /// </summary>
        private const string Menu = Top + "vertical/btn_gongneng/function/grid/";
        private const string Task = "NoneLayer/MainView/left/task/";

        /// <summary>
        /// Field initializers run before the constructor body, so these hold the values from before
        /// the constructor changes them, for Dispose to put back.
        /// </summary>
        private readonly FUNCTION_MODE funcMode = GameConfig.FuncMode;
        private readonly WingInfoMsg_51_2 wingInfo = Singleton<WingMode>.Instance.wingInfo;

        public MainButtonsTests()
        {
            Game.Start();
            // The main UI as a new player first sees it on a normal server: built anew once the
            // server's settings are in, with no wing yet.
            Mode(FUNCTION_MODE.NORMAL);
            Singleton<WingMode>.Instance.updateWingInfo(new WingInfoMsg_51_2());
            MainView.Instance.Clear();
            // The left panel's chat rows are made anew with it (its Init adds six to the pool).
            MainLeftView.Instance.msgList.Clear();
            WorldTests.LogIn();
        }

        public void Dispose()
        {
            // The saved mode and wing info go back first, then the task, guide flag, route and
            // both chat lists are cleared and all views closed before logging in again, as the
            // constructor does.
            Mode(funcMode);
            Singleton<WingMode>.Instance.updateWingInfo(wingInfo);
            Singleton<TaskModel>.Instance.SetMainTask(null);
            Singleton<MapMode>.Instance.NeedGuideMainTask = false;
            AutoRoad.intance.CrossMapId = null;
            Singleton<ChatMode>.Instance.recMsgList.Clear();
            Singleton<ChatMode>.Instance.mainViewRecMsgList.Clear();
            ViewManager.CloseAllView();
            WorldTests.LogIn();
        }

        private static void Mode(FUNCTION_MODE mode)
        {
            // Function mode is sent as setting key 100, its value the enum's integer written as
            // text.
            GameConfig.setKeyStringDic(new List<PKeyString> { new PKeyString { key = 100, val = ((int)mode).ToString() } });
        }

        private static void Click(string path)
        {
            // Game.Do returns the command's output, so any output other than the exact click echo
            // fails the test at the click itself.
            Assert.Equal("clicked " + path + "\n", Game.Do("click " + path));
        }

        /// <summary>The main task from the server (6.1).</summary>
        private static void TaskReply(uint taskId, TaskStatu statu, bool canCommit)
        {
            // The body is the task id as a uint, the status as one byte and whether it can be
            // handed in as a bool, in that order.
            MemoryStream body = new MemoryStream();
            proto_util.writeUInt(body, taskId);
            proto_util.writeUByte(body, (byte)statu);
            proto_util.writeBool(body, canCommit);
            WorldTests.Receive(6, 1, body);
        }

        /// <summary>Elder Mo at (3, 7.5) and Smith Bo at (10, 7.5) come on the map (4.6).</summary>
        private static void Npcs()
        {
            MemoryStream body = new MemoryStream();
            // Two NPCs, each written as a uint id and two ushort coordinates in hundredths: 300
            // and 750 put Elder Mo at (3, 7.5).
            proto_util.writeShort(body, 2);
            foreach (uint[] npc in new[] { new uint[] { 3001, 300, 750 }, new uint[] { 3002, 1000, 750 } })
            {
                proto_util.writeUInt(body, npc[0]);
                proto_util.writeUShort(body, (ushort)npc[1]);
                proto_util.writeUShort(body, (ushort)npc[2]);
            }
            WorldTests.Receive(4, 6, body);
            // One frame lets the NPCs appear on the map before the tests look for their objects.
            PlayerLoop.RunFrame(1f / 30);
        }

        private static Vector3 MePosition
        {
            // The player's world position; tests wait until it is within 1 unit of a target on the
            // ground plane.
            get { return AppMap.Instance.me.GoBase.transform.position; }
        }

        [Fact]
        public void EachButtonOfTheTopRightPanelOpensItsScreen()
        {
            RankMode.Instance.SetActivityEndTime(2000000000);
            List<PLuckyRoulette> roulettes = GiftLuckyRouletteMode.Instance.infoList;
            // The roulette list gets one entry for the roulette button; the list is saved just
            // before and put back in finally.
            GiftLuckyRouletteMode.Instance.infoList = new List<PLuckyRoulette> { new PLuckyRoulette() };
            MallMode.FirstPayStatus firstPay = MallMode.Instance.firstPayStatus;
            try
            {
                // 1.1 seconds of frames pass before the first click; the tests wait this long
                // after each change of state before reading the buttons.
                PlayerLoop.Run(1.1f, 1f / 30);
                // Each button is paired with a check on the screen it opens; both login-reward
                // buttons open ActivityView, and btn_huodong and btn_fuli both open
                // MainActivityListView, told apart by which child is active.
                var buttons = new List<(string, Func<bool>)>
                {
                    (Row + "btn_shouchong", () => MallMainView.Instance.IsOpened && MallMode.Instance.ClickFirstPay),
                    (Row + "btn_jchd/list/btn_czhd", () => InvestPlanMainView.Instance.IsOpened),
                    (Row + "btn_jchd/list/btn_kfhd", () => TopListActivitiesView.Instance.IsOpened),
                    (Row + "btn_jchd/list/btn_roulette", () => GiftLuckyRouletteView.Instance.IsOpened),
                    (Row + "btn_qiandao", () => LoginAwardView.Instance.IsOpened),
                    (Row + "btn_wing", () => WingGetView.Instance.IsOpened),
                    (Menu + "btn_setting", () => SystemSettingView.Instance.IsOpened),
                    (Menu + "btn_title", () => TitleView.Instance.IsOpened),
                    (Row + "btn_denglujiangli/btn_zaixianjiangli", () => ActivityView.Instance.IsOpened),
                    (Row + "btn_denglujiangli", () => ActivityView.Instance.IsOpened),
                    (Menu + "btn_youjian", () => MailView.Instance.IsOpened),
                    (Menu + "btn_friend", () => FriendView.Instance.IsOpened),
                    (Row + "btn_lilian", () => ExperienceView.Instance.IsOpened),
                    (Top + "vertical/btn_fengyunbang", () => ArenaView.Instance.IsOpened),
                    (Menu + "btn_paihang", () => TopListView.Instance.IsOpened),
                    (Menu + "btn_huodong", () => MainActivityListView.Instance.IsOpened && Game.Active("MiddleLayer/MainActivityListView/activity")),
                    (Top + "vertical/btn_zhenbaoge", () => LuckDrawView.Instance.IsOpened),
                    (Menu + "btn_store", () => StoreShopView.Instance.IsOpened),
                    (Top + "btn_fuben", () => CopyView.Instance.IsOpened),
                    (Menu + "btn_fuli", () => MainActivityListView.Instance.IsOpened && Game.Active("MiddleLayer/MainActivityListView/benefit")),
                };
                foreach ((string path, Func<bool> opened) in buttons)
                {
                    // Buttons in btn_jchd's list are reached by clicking btn_jchd first.
                    if (path.Contains("btn_jchd/list/"))
                    {
                        Click(Row + "btn_jchd");
                    }
                    Click(path);
                    Assert.True(opened(), path);
                    // Half a second of frames, then all views are closed and one more frame run,
                    // so each click starts from the main view alone.
                    PlayerLoop.Run(0.5f, 1f / 30);
                    ViewManager.CloseAllView();
                    PlayerLoop.RunFrame(1f / 30);
                }

                // Once the first purchase is taken the top-up button takes its place; held ten
                // seconds it also tries the hidden test purchase, which the test server refuses.
                MallMode.Instance.firstPayStatus = MallMode.FirstPayStatus.HASGET;
                // With the first purchase marked taken, the first-purchase button hides after the
                // next 1.1 seconds.
                PlayerLoop.Run(1.1f, 1f / 30);
                Assert.False(Game.Active(Row + "btn_shouchong"));
                Button topUp = Commands.Find(Row + "btn_chongzhi").GetComponent<Button>();
                int reports = SDKManager.instance.reports.Count;
                RuntimePlatform platform = Application.platform;
                // The platform is Android only around the press, and finally puts it back even if
                // the press throws.
                Application.platform = RuntimePlatform.Android;
                try
                {
                    topUp.onPress(topUp.gameObject, true);
                    // The button stays pressed for 10.5 seconds of frames, past the ten the
                    // comment above names, before the click.
                    PlayerLoop.Run(10.5f, 1f / 30);
                    topUp.onClick(topUp.gameObject);
                }
                finally
                {
                    Application.platform = platform;
                }
                Assert.True(MallMainView.Instance.IsOpened);
                Assert.Equal("No test payment on the test server.", Game.Label("TopLayer/Message"));
                // The report count is unchanged, so the refused purchase added no SDK report.
                Assert.Equal(reports, SDKManager.instance.reports.Count);
            }
            finally
            {
                // Each value saved before the try goes back; ClickFirstPay is cleared because the
                // first-purchase button set it.
                MallMode.Instance.firstPayStatus = firstPay;
                MallMode.Instance.ClickFirstPay = false;
                GiftLuckyRouletteMode.Instance.infoList = roulettes;
                RankMode.Instance.SetActivityEndTime(0);
                ViewManager.CloseAllView();
            }
        }

        [Fact]
        public void TheFastGuiTestButtonOpensTheTestViewWhoseButtonClosesIt()
        {
            Click("NoneLayer/MainView/FastGUITestView");
            Assert.True(Singleton<FastGUITestView>.Instance.IsOpened);
            Click("MiddleLayer/FastGUITestView/btn_hc");
            Assert.False(Singleton<FastGUITestView>.Instance.IsOpened);
        }

        [Fact]
        public void AButtonsRedDotAndATrialsQuickButtonShowWhileTheirModesReportTips()
        {
            FriendMode friends = Singleton<FriendMode>.Instance;
            int level = MeVo.instance.Level;
            try
            {
                PlayerLoop.Run(1.1f, 1f / 30);
                Assert.False(Game.Active(Menu + "btn_friend/hhhd"));
                Assert.False(Game.Active(Top + "vertical/btn_gongneng/hhhd"));
                // One pending friend request shows the dot on the friend button and on
                // btn_gongneng above it after the next 1.1 seconds.
                friends.applyList.Add(new PRelationApply { roleId = 20003, name = "Cid" });
                PlayerLoop.Run(1.1f, 1f / 30);
                Assert.True(Game.Active(Menu + "btn_friend/hhhd"));
                Assert.True(Game.Active(Top + "vertical/btn_gongneng/hhhd"));
                friends.applyList.Clear();
                PlayerLoop.Run(1.1f, 1f / 30);
                Assert.False(Game.Active(Menu + "btn_friend/hhhd"));

                // The duel's quick button shows while the duel is open to the player (36.2), and
                // opens the duel.
                MeVo.instance.Level = 30;
                Assert.False(Game.Active(Row + "btn_act_9"));
                // Message 36.2 carries one byte: 1 shows the duel's quick button, 0 hides it
                // again.
                WorldTests.Receive(36, 2, new MemoryStream(new byte[] { 1 }));
                PlayerLoop.RunFrame(1f / 30);
                Click(Row + "btn_act_9");
                Assert.True(PVPDuelView.Instance.IsOpened);
                ViewManager.CloseAllView();
                WorldTests.Receive(36, 2, new MemoryStream(new byte[] { 0 }));
                PlayerLoop.RunFrame(1f / 30);
                Assert.False(Game.Active(Row + "btn_act_9"));
            }
            finally
            {
                friends.applyList.Clear();
                MeVo.instance.Level = level;
                ViewManager.CloseAllView();
            }
        }

        [Fact]
        public void AFunctionNotOpenYetSaysWhenItOpensAndTheTaskOpensTheGuidedButtonsAsItGoesOn()
        {
            // Level 11 is one below the level 12 the message names, so the title button refuses
            // and says when it opens.
            MeVo.instance.Level = 11;
            try
            {
                Click(Menu + "btn_title");
                Assert.False(TitleView.Instance.IsOpened);
                Assert.Equal("Titles opens at level 12", Game.Label("TopLayer/Message"));
            }
            finally
            {
                MeVo.instance.Level = 12;
            }

            // The trials, arena and treasure buttons wait for the main task's progress (SysGuideVo).
            TaskReply(100010, TaskStatu.StatuAccepted, false);
            // Task 100010 accepted but not ready to hand in keeps all three buttons hidden; ready
            // to hand in, it shows only the trials button; task 100030 then shows the arena and
            // treasure buttons.
            Assert.False(Game.Active(Row + "btn_lilian"));
            Assert.False(Game.Active(Top + "vertical/btn_fengyunbang"));
            Assert.False(Game.Active(Top + "vertical/btn_zhenbaoge"));
            TaskReply(100010, TaskStatu.StatuAccepted, true);
            Assert.True(Game.Active(Row + "btn_lilian"));
            Assert.False(Game.Active(Top + "vertical/btn_fengyunbang"));
            TaskReply(100030, TaskStatu.StatuAccepted, false);
            Assert.True(Game.Active(Top + "vertical/btn_fengyunbang"));
            Assert.True(Game.Active(Top + "vertical/btn_zhenbaoge"));
        }

        [Fact]
        public void TheTrackerShowsTheMainTaskItsNpcTheIconAndATapWalksThePlayerToHim()
        {
            Npcs();
            TaskReply(100030, TaskStatu.StatuAccepted, true);
            Assert.Equal("[Main] A Letter for the Smith (hand in)", Game.Label(Task + "tips"));
            // NPC objects sit at the scene root, named "200_" and the NPC id; only Smith Bo
            // (3002), the task's NPC, carries the hand-in icon.
            Assert.True(Game.Active("/200_3002/effect_" + TaskVo.ICON_COMMIT));
            Assert.False(Game.Active("/200_3001/effect_" + TaskVo.ICON_COMMIT));

            Click(Task + "btn_renwu");
            // RunUntil runs frames for at most five seconds of real time until the player stands
            // within 1 unit of Smith Bo at (10, 7.5).
            Game.RunUntil(() => (MePosition - new Vector3(10, 0, 7.5f)).magnitude < 1f);
            Assert.False(Singleton<MapMode>.Instance.NeedGuideMainTask);
        }

        [Fact]
        public void TheTrackersNextStepIsTheExitForAnotherMapTheDungeonMapForADungeonAndHelpWhenUnderLevelled()
        {
            Npcs();
            TaskReply(100040, TaskStatu.StatuAccepted, false);
            Click(Task + "btn_renwu");
            // Task 100040 sets the route's map to cross to "3101", and the player walks to (11,
            // 1.5).
            Assert.Equal("3101", AutoRoad.intance.CrossMapId);
            Game.RunUntil(() => (MePosition - new Vector3(11, 0, 1.5f)).magnitude < 1f);

            // A dungeon stage opens the dungeon map at it; back from it, the task's next step walks
            // the player to Elder Mo by itself.
            TaskReply(100020, TaskStatu.StatuAccepted, false);
            // Task 100020 names dungeon 20001; the tap opens the dungeon view with that point
            // selected and sets NeedGuideMainTask, and once the task can be handed in the player
            // walks to Elder Mo at (3, 7.5) with no tap.
            Assert.Equal(20001u, Singleton<TaskModel>.Instance.TaskCopyMapId);
            Click(Task + "btn_renwu");
            Assert.True(CopyView.Instance.IsOpened);
            Assert.Equal(20001u, Singleton<CopyPointMode>.Instance.selectedCopyPoint);
            Assert.True(Singleton<MapMode>.Instance.NeedGuideMainTask);
            ViewManager.CloseAllView();
            TaskReply(100020, TaskStatu.StatuAccepted, true);
            Game.RunUntil(() => (MePosition - new Vector3(3, 0, 7.5f)).magnitude < 1f);

            // Under the task's level the tracker says so; a tap points at the trials the first
            // time, then opens them.
            LocalVarManager.SetBool("Guild_View_Has_Open", false);
            // With the stored flag set false just before, the first tap opens the guide with its
            // arrow on the trials button, and the second tap opens the trials.
            TaskReply(100050, TaskStatu.StatuUnAccept, false);
            Assert.Equal("Your level is too low for the next task. Tap for help.", Game.Label(Task + "tips"));
            Click(Task + "btn_renwu");
            Assert.True(GuideView.Instance.IsOpened);
            Assert.Equal(Commands.Find(Row + "btn_lilian").transform.position, Commands.Find("TopLayer/GuideView/arrow").transform.position);
            GuideView.Instance.CloseView();
            Click(Task + "btn_renwu");
            Assert.True(ExperienceView.Instance.IsOpened);
        }

        [Fact]
        public void TheLeftPanelShowsTheNewestChatLinesAndItsChatButtonOpensTheChat()
        {
            // Each 11.1 message is a byte 1, a uint sender id (20001 to 20007), the name P1 to P7,
            // 8 zero bytes, the text and 12 zero bytes.
            for (int i = 1; i <= 7; i++)
            {
                MemoryStream body = new MemoryStream();
                proto_util.writeUByte(body, 1);
                proto_util.writeUInt(body, 20000 + (uint)i);
                proto_util.writeString(body, "P" + i);
                body.Write(new byte[8]);
                proto_util.writeString(body, "line " + i);
                body.Write(new byte[12]);
                WorldTests.Receive(11, 1, body);
            }
            GameObject rows = Commands.Find("NoneLayer/MainView/left/MainChat/TXT");
            List<string> shown = new List<string>();
            foreach (Transform row in rows.transform)
            {
                if (row.gameObject.activeSelf)
                {
                    shown.Add(row.Find("content").GetComponent<UILabel>().text);
                }
            }
            Assert.Equal(6, shown.Count);
            // StartsWith, as the label may hold more after the text; the sender's name sits in a
            // url tag.
            Assert.StartsWith("[World] [url=roleName]P2[/url]: line 2", shown[0]);
            Assert.EndsWith("line 7", shown[5]);

            Click("NoneLayer/MainView/left/btn_liaotian");
            Assert.True(ChatView.Instance.IsOpened);
        }

        [Fact]
        public void TheSettingsChatToggleHidesTheChatLinesAndTheNewOnesUntilItIsTurnedOff()
        {
            const string Chat = "NoneLayer/MainView/left/MainChat";
            Click(Menu + "btn_setting");
            PlayerLoop.RunFrame(1f / 30);
            // The toggle hides the chat lines, a chat message that comes in while hidden leaves
            // them hidden, and a second click shows them again.
            Click("MiddleLayer/SystemSettingView/chb_hideChat");
            Assert.False(Game.Active(Chat));
            MemoryStream body = new MemoryStream();
            proto_util.writeUByte(body, 1);
            proto_util.writeUInt(body, 20001);
            proto_util.writeString(body, "Alice");
            body.Write(new byte[8]);
            proto_util.writeString(body, "Anyone?");
            body.Write(new byte[12]);
            WorldTests.Receive(11, 1, body);
            Assert.False(Game.Active(Chat));

            Click("MiddleLayer/SystemSettingView/chb_hideChat");
            Assert.True(Game.Active(Chat));
        }
    }
}
