/*
 * Drives the main UI end to end. Each test either feeds a server message into the client through
 * WorldTests.Receive, or clicks scene paths with Game.Do and reads the result back with Game.Label
 * and Game.Active, while a TestServer records the requests the client sends. The constructor
 * starts the game and logs in before every test. Dispose closes the views the tests open and puts
 * the shared singletons (mail, flowers, plan, draw, money, VIP) back to fixed values, because
 * those singletons outlive each test. The helpers each write one message body, so a test states
 * only the fields it checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Plugins.SDKManager;
using Assets.Scripts.com.game.module.Alchemy;
using Assets.Scripts.com.game.module.Flower;
using Assets.Scripts.com.game.module.VIP;
using com.game.module.InvestPlan;
using com.game.module.Mail;
using com.game.vo;
using Com.Game.Module.GoldBox;
using Com.Game.Module.LuckDraw;
using PCustomDataType;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// AppFacde starting the modules and the requests of the entry into the world, the money bar and
    /// the main UI's mail and flower notices.
    /// </summary>
    public class MainUiTests : IDisposable
    {
        /// <summary>
        /// Scene-path prefixes for Game.Do, Game.Label and Game.Active. Each ends in a slash so a
        /// child name can be appended directly.
        /// </summary>
        private const string Bottom = "NoneLayer/MainView/bottom/";
        private const string Money = "TopLayer/MoneyView/";
        private const string Mails = "MiddleLayer/MailView/list/grid/";

        /// <summary>
        /// xUnit builds a new instance per test, so every test starts from a started game and a
        /// fresh successful login.
        /// </summary>
        public MainUiTests()
        {
            Game.Start();
            WorldTests.LogIn();
        }

        /// <summary>
        /// Resets the singletons in place rather than replacing them, because the client code keeps
        /// using the same instances. The gold 5000 and diamond 100 set here are the values the
        /// money bar test expects to see before any money reply.
        /// </summary>
        public void Dispose()
        {
            AlchemyView.Instance.CloseView();
            GoldBoxView.Instance.CloseView();
            MailView.Instance.CloseView();
            FlowerAlertView.Instance.CloseView();
            // A new empty list, not a cleared one, so a list a test still holds is not emptied
            // under it.
            MailMode.Instance.MailListInfoVo.MailList = new List<PMailBasicInfo>();
            MailMode.Instance.ShowMainViewSmallIconTips = false;
            FlowerMode.Instance.received.Clear();
            InvestPlanMode.Instance.days = new List<PKeyValue>();
            LuckDrawMode.Instance.freeTimes = 0;
            MeVo.instance.gold = 5000;
            MeVo.instance.diamond = 100;
            MeVo.instance.vip = 0;
            VIPModel.Instance.vipLevel = 0;
            VIPModel.Instance.exp = 0;
        }

        /// <summary>
        /// Writes a message body with the given writer and delivers it as if the server had sent
        /// command frame.msg. The stream is handed over unrewound; WorldTests.Receive decides how
        /// it is read.
        /// </summary>
        private static void Receive(byte frame, byte msg, Action<MemoryStream> write)
        {
            MemoryStream body = new MemoryStream();
            write(body);
            WorldTests.Receive(frame, msg, body);
        }

        /// <summary>
        /// Builds the mail list push 18.1: a short count followed by each mail's own encoding, in
        /// the order given.
        /// </summary>
        private static void MailList(params PMailBasicInfo[] mails)
        {
            Receive(18, 1, s =>
            {
                // The count is written as a short, so a list of more than 32767 mails would not
                // round-trip.
                proto_util.writeShort(s, (short)mails.Length);
                foreach (PMailBasicInfo mail in mails)
                {
                    mail.write(s);
                }
            });
        }

        /// <summary>
        /// Only id, status, send time and title are set. Every other field keeps its default, which
        /// the mail view tolerates.
        /// </summary>
        private static PMailBasicInfo Mail(uint id, byte status, uint sendTime, string title = "")
        {
            return new PMailBasicInfo { id = id, status = status, sendTime = sendTime, title = title };
        }

        /// <summary>
        /// The read-mail reply 18.2: a result code byte, then the mail id. A test sends code 0 for
        /// success and a non-zero code for a refused read.
        /// </summary>
        private static void MailRead(byte code, uint id)
        {
            Receive(18, 2, s =>
            {
                proto_util.writeUByte(s, code);
                proto_util.writeUInt(s, id);
            });
        }

        /// <summary>
        /// The invest plan's day list 33.1. Days are keyed from 1, so PlanDays(TAKEN, CAN_TAKE, 0)
        /// gives days 1, 2 and 3 with those states.
        /// </summary>
        private static void PlanDays(params uint[] states)
        {
            Receive(33, 1, s =>
            {
                List<PKeyValue> days = new List<PKeyValue>();
                for (int i = 0; i < states.Length; i++)
                {
                    days.Add(new PKeyValue { key = (uint)i + 1, val = states[i] });
                }
                PKeyValue.writeLoop(s, days);
            });
        }

        /// <summary>The main UI's notices look at their modes once a second.</summary>
        private static void Notices()
        {
            // Runs 1.1 seconds of frames at 30 per second, a little past one second, so the
            // once-a-second check runs at least once whatever its phase.
            PlayerLoop.Run(1.1f, 1f / 30);
        }

        [Fact]
        public void EnteringTheWorldAsksTheModulesStatesOnceAndAFailedLoginAsksNothing()
        {
            using (TestServer server = new TestServer())
            {
                // The first login uses the argument 3, the failing case in the test name. The
                // second login is a normal one and is the only one expected to ask for states.
                WorldTests.LogIn(3);
                WorldTests.LogIn();
                // Collects requests from the first 37.1 up to 8.50. The list must match exactly,
                // so an added, dropped or reordered request fails the test.
                List<string> asked = new List<string> { server.Next("37.1") };
                while (asked[asked.Count - 1] != "8.50")
                {
                    asked.Add(server.Next());
                }
                Assert.Equal(new[] { "37.1", "3.2", "39.1", "29.5", "29.20", "29.7", "29.9", "33.1", "33.3", "33.5", "45.3", "8.50" }, asked);
                // Starting the mail tips sends the mail list request 18.1. Every request before it
                // is checked, so a second 37.1 would show that the modules' states were asked
                // again.
                MailMode.Instance.StartTips();
                string request;
                while ((request = server.Next()) != "18.1")
                {
                    Assert.NotEqual("37.1", request);
                }
            }
        }

        [Fact]
        public void OnTheTestServerTheEntryIsNotReportedToTheSdkNorOnThe360ChannelNorOnAReconnect()
        {
            SDKManager sdk = SDKManager.instance;
            // The channel type is saved and restored in finally, so that the rest of the run is
            // not left on the 360 channel.
            int type = sdk.SDKType;
            try
            {
                sdk.SDKType = SDKChannelConstants.SDK_360;
                foreach (bool reconnect in new[] { false, true })
                {
                    Main.isReConnect = reconnect;
                    // Only the reports added by this login are compared. With both reconnect
                    // values, the only one expected is CommitTecentMidInfo; no entry report
                    // follows it.
                    int before = sdk.reports.Count;
                    WorldTests.LogIn();
                    Assert.Equal(new[] { "CommitTecentMidInfo" }, sdk.reports.Skip(before));
                }
            }
            finally
            {
                sdk.SDKType = type;
                Main.isReConnect = false;
            }
        }

        [Fact]
        public void TheDrawAndPlanRepliesReachTheControlsAppFacdeMadeAndSetTheirRedDots()
        {
            // The draw reply 23.1 carries one byte: 1 turns the draw's red dot on and 0 turns it
            // off.
            Receive(23, 1, s => proto_util.writeUByte(s, 1));
            Assert.True(LuckDrawMode.Instance.ShowTips);
            Receive(23, 1, s => proto_util.writeUByte(s, 0));
            Assert.False(LuckDrawMode.Instance.ShowTips);

            // No plan days yet is not a plan ended; the plan ends when every day's reward is taken.
            PlanDays();
            Assert.Equal((false, false), (InvestPlanMode.Instance.ShowTips, InvestPlanMode.Instance.AllGet));
            // Day 2 can be taken, so the dot shows. Day 3 has state 0, so the plan is not all
            // taken yet.
            PlanDays(InvestPlanMode.TAKEN, InvestPlanMode.CAN_TAKE, 0);
            Assert.Equal((true, false), (InvestPlanMode.Instance.ShowTips, InvestPlanMode.Instance.AllGet));
            PlanDays(InvestPlanMode.TAKEN, InvestPlanMode.TAKEN, InvestPlanMode.TAKEN);
            Assert.Equal((false, true), (InvestPlanMode.Instance.ShowTips, InvestPlanMode.Instance.AllGet));
        }

        [Fact]
        public void TheMoneyBarOpensWithTheForgeFittedOverItAndFollowsTheMoneyAndStaminaReplies()
        {
            Game.Do("click NoneLayer/MainView/AlchemyView");
            Assert.True(Game.Active("TopLayer/MoneyView"));
            // These are the values Dispose sets, shown unchanged because no money reply has
            // arrived yet.
            Assert.Equal(("5000", "100"), (Game.Label(Money + "huangjin/value"), Game.Label(Money + "lingshi/value")));
            // 1280x720 is 540 high at 960 wide: the forge shrinks to leave the bar its 35.
            Assert.Equal(505f / 540, AlchemyView.Instance.transform.localScale.x, 4);
            Assert.Equal(-17.5f, AlchemyView.Instance.transform.localPosition.y, 4);

            // The money reply 3.4 sets gold, then diamonds.
            Receive(3, 4, s =>
            {
                proto_util.writeUInt(s, 1250000);
                proto_util.writeUInt(s, 80);
            });
            // The stamina reply 3.7: current stamina, then its maximum, shown as "40/120".
            Receive(3, 7, s =>
            {
                proto_util.writeUInt(s, 40);
                proto_util.writeUInt(s, 120);
            });
            // 1,250,000 gold is shown shortened to one decimal as "1.2M"; smaller values such as
            // 80 are shown as they are.
            Assert.Equal(("1.2M", "80", "40/120"), (Game.Label(Money + "huangjin/value"), Game.Label(Money + "lingshi/value"), Game.Label(Money + "tili/value")));

            Game.Do("click " + Money + "huangjin/btn_add");
            Assert.True(GoldBoxView.Instance.IsOpened);
            // Closing the forge hides the money bar, so the bar belongs to the forge and is not a
            // separate view.
            AlchemyView.Instance.CloseView();
            Assert.False(Game.Active("TopLayer/MoneyView"));
        }

        [Fact]
        public void TheStaminaButtonAsksBeforeBuyingAndARefusedBuyIsSaid()
        {
            Game.Do("click NoneLayer/MainView/AlchemyView");
            // The server is opened after the forge, so Next sees only what the stamina button
            // sends.
            using (TestServer server = new TestServer())
            {
                Game.Do("click " + Money + "tili/btn_add");
                Assert.Equal("Buy stamina with diamonds?", Game.Label("HighLayer/ConfirmView/tips"));
                Game.Do("click HighLayer/ConfirmView/btn_ok");
                // Only after the confirm dialog's OK does the buy request 3.6 go out.
                Assert.Equal("3.6", server.Next("3.6"));
            }
            // The reply 3.6 with result code 3 is refused, and the client shows it as a message.
            Receive(3, 6, s => proto_util.writeUByte(s, 3));
            Assert.Equal("Not enough diamonds.", Game.Label("TopLayer/Message"));
        }

        [Fact]
        public void ANewMailShowsTheNoticeWhichOpensTheMailWhereReadingOneClearsItsMark()
        {
            // Mail 1 is unread and newer, mail 2 is read and older. Only the unread one should
            // carry the "new" mark.
            MailList(Mail(1, MailMode.UNREAD, 2000, "Welcome"), Mail(2, 0, 1000, "Server notice"));
            Notices();
            Assert.True(Game.Active(Bottom + "mailTips"));
            Game.Do("click " + Bottom + "mailTips");
            Assert.Equal(("Welcome", "Server notice"), (Game.Label(Mails + "0/title"), Game.Label(Mails + "1/title")));
            Assert.Equal((true, false), (Game.Active(Mails + "0/new"), Game.Active(Mails + "1/new")));
            // Opening the mail view clears the main view's notice at the next once-a-second check,
            // although mail 1 is still unread.
            Notices();
            Assert.False(Game.Active(Bottom + "mailTips"));

            using (TestServer server = new TestServer())
            {
                Game.Do("click " + Mails + "0");
                // Clicking the row sends the read request for that mail id. The server's record
                // shows the body as hex after the command.
                Assert.Equal("18.2 0000000100000001", server.Next("18.2"));
            }
            // A success reply for mail 1 clears the row's mark and the mail module's own tips
            // flag.
            MailRead(0, 1);
            Assert.False(Game.Active(Mails + "0/new"));
            Assert.False(MailMode.Instance.ShowTips);
        }

        [Fact]
        public void OnlyAnUnreadMailNotKnownBeforeLightsTheNoticeAndARefusedReadLeavesItUnread()
        {
            MailList(Mail(1, MailMode.UNREAD, 2000));
            // The view is open when the first list arrives, so mail 1 is already known and does
            // not light the icon.
            MailView.Instance.OpenView();
            Assert.False(MailMode.Instance.ShowMainViewSmallIconTips);
            // Mail 3 is new but already read, so the icon stays off.
            MailList(Mail(1, MailMode.UNREAD, 2000), Mail(3, 0, 3000));
            Assert.False(MailMode.Instance.ShowMainViewSmallIconTips);
            // Mail 4 is both unread and not in the earlier lists, so only now does the icon turn
            // on.
            MailList(Mail(1, MailMode.UNREAD, 2000), Mail(3, 0, 3000), Mail(4, MailMode.UNREAD, 4000));
            Assert.True(MailMode.Instance.ShowMainViewSmallIconTips);

            // Result code 1 is a refused read: a message is shown and the stored mail keeps status
            // UNREAD.
            MailRead(1, 1);
            Assert.Equal("The request failed.", Game.Label("TopLayer/Message"));
            Assert.Equal(MailMode.UNREAD, MailUtil.findMailDataByID(1).status);
        }

        [Fact]
        public void FlowersSentToThePlayerShowTheNoticeWhoseAlertSaysWhoSentThemAndClearsIt()
        {
            // The flower push 17.1: the sender's name, then the number of flowers. Two pushes give
            // two lines in the alert, in arrival order.
            Receive(17, 1, s =>
            {
                proto_util.writeString(s, "Alice");
                proto_util.writeUInt(s, 9);
            });
            Receive(17, 1, s =>
            {
                proto_util.writeString(s, "Bob");
                proto_util.writeUInt(s, 3);
            });
            Notices();
            Assert.True(Game.Active(Bottom + "flowerTips"));
            Game.Do("click " + Bottom + "flowerTips");
            Assert.Equal("Alice sent you 9 flowers.", Game.Label("HighLayer/FlowerAlertView/grid/0"));
            Assert.Equal("Bob sent you 3 flowers.", Game.Label("HighLayer/FlowerAlertView/grid/1"));
            // OK clears the received list, so the notice is gone after the next check.
            Game.Do("click HighLayer/FlowerAlertView/btn_ok");
            Notices();
            Assert.False(Game.Active(Bottom + "flowerTips"));
        }

        [Fact]
        public void TheVipReplyGivesThePlayerHisVipLevelWhichTheVipScreenShows()
        {
            // The VIP reply 32.1: a level byte, then exp. Both the VIP screen and MeVo's vip take
            // the level; Dispose resets it.
            Receive(32, 1, s =>
            {
                proto_util.writeUByte(s, 3);
                proto_util.writeUInt(s, 120);
            });
            VIPView.Instance.OpenView();
            Assert.Equal(("VIP3", "120"), (Game.Label("MiddleLayer/VIPView/level"), Game.Label("MiddleLayer/VIPView/exp")));
            Assert.Equal(3, MeVo.instance.vip);
            VIPView.Instance.CloseView();
        }
    }
}
