/*
 * Tests pieces the screens share: time text, open levels by role level, error text, quality
 * colours and frames, the waiting overlay, the new-items popup, the ping squares, the level-up
 * banner, stat tips, item tips, rules and OK alerts, and roulette log rows. Each test drives the
 * UI through Game and PlayerLoop and reads labels by their layer path. Tests close what they open
 * so later tests start from closed screens.
 */
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using com.game;
using com.game.manager;
using com.game.module.GiftLuckyRoulette;
using com.game.module.login;
using com.game.module.Ping;
using com.game.module.test;
using com.game.Public.LevelUpEffect;
using com.game.Public.Message;
using com.game.Public.UICommon;
using com.game.utils;
using com.game.vo;
using Assets.Scripts.com.game.module.Tips;
using com.game.Public.Confirm;
using com.game.Public.Rules;
using Com.Game.Module.CommonNewItemsAlert;
using Com.Game.Module.Tips;
using Com.Game.Module.Waiting;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The pieces the screens share: times, open levels, error words, colours, overlays and popups.</summary>
    public class SharedTests
    {
        public SharedTests()
        {
            Game.Start();
        }

        [Fact]
        public void TimesShowAsCountdownsAndServerTimestampsAsLocalDays()
        {
            Assert.Equal("02:05", TimeUtil.GetTimeMmss(125));
            // Minutes are not capped at 59: 4000 s is 66 min 40 s.
            Assert.Equal("66:40", TimeUtil.GetTimeMmss(4000));
            Assert.Equal("01:02:05", TimeUtil.GetTimeHhmmss(3725));
            // 90125 = 86400 + 3725, so one day and 01:02:05.
            Assert.Equal("1d 01:02:05", TimeUtil.GetTimeDdHhmmss(90125));
            // Noon UTC, the same day in every time zone but the farthest.
            Assert.Equal("2015-03-09", TimeUtil.GetTimeYyyymmdd2(1425902400));
            Assert.Equal(System.DateTimeKind.Local, TimeUtil.GetTime(0).Kind);
        }

        [Fact]
        public void AFunctionOpensAtItsTableLevelAndAClosedOneSaysWhenAskedTo()
        {
            // A role's level is read through its anti-cheat copies, wrong on a role never set: keep them as they are.
            FieldInfo[] fields = { Level("_level"), Level("_levelEn1"), Level("_levelEn2") };
            // The private level fields are saved through reflection and written back in finally.
            object[] saved = System.Array.ConvertAll(fields, f => f.GetValue(MeVo.instance));
            try
            {
                MeVo.instance.Level = 12;
                // Clears the message label so the silent check below can be seen to post nothing.
                MessageManager.Show("");
                // Function 40 opens at level 15, so it is closed at level 12.
                Assert.Equal(15, OpenLevelLimitManager.GetOpenLevel(40));
                Assert.False(OpenLevelLimitManager.CheckOpenState(40));
                Assert.Equal("", Game.Label("TopLayer/Message"));
                // With true, the closed check also posts the opening level as a message.
                Assert.False(OpenLevelLimitManager.CheckOpenState(40, true));
                Assert.Equal("Exploration opens at level 15", Game.Label("TopLayer/Message"));
                Assert.True(OpenLevelLimitManager.CheckOpenState(66, true));
                // Ids 66 and 999 count as open at level 12.
                Assert.True(OpenLevelLimitManager.CheckOpenState(999));
                MeVo.instance.Level = 15;
                Assert.True(OpenLevelLimitManager.CheckOpenState(40));
            }
            finally
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    fields[i].SetValue(MeVo.instance, saved[i]);
                }
            }
        }

        private static FieldInfo Level(string name)
        {
            // Reads a private instance field of BaseRoleVo by name.
            return typeof(BaseRoleVo).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        [Fact]
        public void AnErrorCodeShowsItsWordsAndAnUnknownOneItsNumber()
        {
            ErrorCodeManager.ShowError(2);
            Assert.Equal("Not enough gold.", Game.Label("TopLayer/Message"));
            // An unknown code still posts a message, showing the number itself.
            ErrorCodeManager.ShowError(777);
            Assert.Equal("Unknown error (code 777)", Game.Label("TopLayer/Message"));
        }

        [Fact]
        public void NamesAndFramesTakeTheColourOfTheirQuality()
        {
            Assert.Equal("[FF7800]Sword[-]", ColorUtils.GetEquipColor(5, "Sword"));
            Assert.Equal("[FFFFFF]Cap[-]", ColorUtils.GetEquipColor(1, "Cap"));
            // Quality 0 returns the text with no colour tags.
            Assert.Equal("Stone", ColorUtils.GetEquipColor(0, "Stone"));
            Assert.Equal("[03cc04]+3[-]", ColorUtils.GetColorText("[03cc04]", "+3"));
            Assert.Equal("frame_item_O", UIUtils.getItemFrameNameByColor(5));
            Assert.Equal("frame_item_W", UIUtils.getItemFrameNameByColor(1));
            // Quality 8 has no frame and gives an empty name.
            Assert.Equal("", UIUtils.getItemFrameNameByColor(8));
        }

        [Fact]
        public void AButtonsRequestBlocksItShowsTheWaitingOverlayIfSlowAndTheReplyClosesBoth()
        {
            Button button = new GameObject("send").AddComponent<Button>();
            // 65281 is 255 * 256 + 1, matching the two bytes 255, 1 dispatched below; the handler
            // closes the overlay the way a reply would.
            AppNet.main.addCMD("65281", data => WaitingView.Instance.CloseView());

            WaitingView.Instance.DelayOpenView(button);
            // The button is disabled at once, but the overlay waits for DELAY before it shows.
            Assert.False(button.isEnabled);
            Assert.False(WaitingView.Instance.IsOpened);
            PlayerLoop.Run(WaitingView.DELAY + 0.1f);
            Assert.True(Game.Active("TopLayer/WaitingView"));

            AppNet.main.Dispatch(new com.net.NetData(new byte[] { 255, 1 }));
            Assert.False(WaitingView.Instance.IsOpened);
            // Closing the overlay also enables the button again.
            Assert.True(button.isEnabled);

            // A quick reply: the overlay never shows.
            WaitingView.Instance.DelayOpenView(button);
            AppNet.main.Dispatch(new com.net.NetData(new byte[] { 255, 1 }));
            // The reply comes before DELAY has passed, so after the wait the overlay is still
            // closed.
            PlayerLoop.Run(WaitingView.DELAY + 0.1f);
            Assert.False(WaitingView.Instance.IsOpened);
        }

        [Fact]
        public void TheNewItemsPopupShowsEachGoodsGivenWithItsCountUnderItsTitle()
        {
            const string View = "HighLayer/CommonNewItemsAlertView/";
            CommonNewItemsAlertView alert = CommonNewItemsAlertView.Instance;
            alert.addOneGoods(900002, 500);
            alert.addOneGoods(20000, 1);
            // addComplete shows the goods added since the last batch.
            alert.addComplete();
            alert.setTitle("Rewards");
            Assert.Equal("Rewards", Game.Label(View + "title"));
            Assert.Equal(("Gold", "500", "frame_item_D"), (Game.Label(View + "grid/1/name"), Game.Label(View + "grid/1/num"),
                Commands.Find(View + "grid/1/pzk").GetComponent<UISprite>().spriteName));
            Assert.Equal(("Bronze Sword", "1", "frame_item_G"), (Game.Label(View + "grid/2/name"), Game.Label(View + "grid/2/num"),
                Commands.Find(View + "grid/2/pzk").GetComponent<UISprite>().spriteName));

            Game.Do("click " + View + "btn_ok");
            Assert.False(alert.IsOpened);
            alert.addOneGoods(110001, 3);
            alert.addComplete();
            // After OK closes the popup, the next batch replaces the old rows, so row 2 is no
            // longer active.
            Assert.Equal("Spirit Essence", Game.Label(View + "grid/1/name"));
            Assert.False(Game.Active(View + "grid/2"));
            alert.CloseView();
        }

        [Fact]
        public void ThePingSquaresShowTheMeasuredDelayOfTheLastRequest()
        {
            // Port 0 lets the system choose a free port, which is then read back for AppNet.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            AppNet.ip = "127.0.0.1";
            AppNet.port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // connect returns true once the socket reaches the local listener, before
            // AcceptTcpClient is called.
            Assert.True(AppNet.gameNet.connect());
            using (TcpClient server = listener.AcceptTcpClient())
            {
                // The delay an earlier test's reply left stands until this reply comes.
                float before = Singleton<LoginControl>.Instance.getLastDelayTime();
                AppNet.gameNet.send(new System.IO.MemoryStream(), 255, 2);
                // Waiting 150 ms before the server answers makes the measured delay at least 0.15
                // s, the lower bound checked below.
                System.Threading.Thread.Sleep(150);
                server.GetStream().Write(new byte[] { 0, 2, 255, 2 }, 0, 4);
                // Game.RunUntil waits until the delay value changes, so the check runs only after
                // the reply has been handled.
                Game.RunUntil(() => Singleton<LoginControl>.Instance.getLastDelayTime() != before);
            }
            listener.Stop();
            Assert.InRange(Singleton<LoginControl>.Instance.getLastDelayTime(), 0.15f, 1f);

            // Over 100 ms: the fourth square goes dark, the first stays lit.
            PingView.Instance.OpenView();
            // 1.1 s of frames lets the view update its squares from the measured delay.
            PlayerLoop.Run(1.1f);
            Assert.NotEqual(Sprite("fk1").color, Sprite("fk4").color);
            Assert.Equal(new Color(68f / 255, 68f / 255, 68f / 255, 1f), Sprite("fk4").color);
            PingView.Instance.CloseView();
        }

        private static UISprite Sprite(string name)
        {
            // Finds one square of the ping view by its name under the base layer.
            return Commands.Find("BaseLayer/PingView/an/" + name).GetComponent<UISprite>();
        }

        [Fact]
        public void TheLevelUpBannerGrowsInAndClearsItselfAfterItFades()
        {
            LevelUpEffect.OpenView();
            PlayerLoop.Run(0.5f);
            // After half a second the banner is showing and has grown to full scale.
            Assert.True(Game.Active("TopUILabyer/LevelUp/LevelUp"));
            Assert.Equal(1f, Commands.Find("TopUILabyer/LevelUp/LevelUp").transform.localScale.x);
            PlayerLoop.Run(2.5f);
            // By three seconds the banner has faded and removed its own object.
            Assert.Null(Commands.Find("TopUILabyer/LevelUp"));
        }

        [Fact]
        public void AStatGainFloatsUpAndTheTipsCloseThemselvesWhenAllHaveFaded()
        {
            AttributeTipsView.Instance.ShowAttributeTips(AttributeTipsView.AttributType.HP, 50);
            // A gain of 0 is not given a label of its own; the label found shows the HP gain.
            AttributeTipsView.Instance.ShowAttributeTips(AttributeTipsView.AttributType.DEF, 0);
            PlayerLoop.RunFrame(1f / 30);
            Assert.Equal("HP+50", Game.Label("TopUILabyer/AttributeTipsView/Label"));
            PlayerLoop.Run(2f);
            // Once every tip has faded the view closes itself without a CloseView call.
            Assert.False(AttributeTipsView.Instance.IsOpened);
        }

        [Fact]
        public void HoldingAnItemSlotShowsItsTipsAndLettingGoClosesThem()
        {
            Button slot = new GameObject("slot").AddComponent<Button>();
            TipsManager.Instance.openTipsByGoodsId(110001, slot);
            // The tips follow the press: pressing opens them and releasing closes them.
            slot.onPress(slot.gameObject, true);
            Assert.Equal("[1094df]Spirit Essence[-]", Game.Label("HighLayer/GoodsTipsView/name"));
            slot.onPress(slot.gameObject, false);
            Assert.False(GoodsTipsView.Instance.IsOpened);

            TipsManager.Instance.openTipsByGoodsId(20000, slot);
            slot.onPress(slot.gameObject, true);
            // An equipment id opens the equipment tips instead of the goods tips, and those are
            // closed directly here.
            Assert.Equal("[03cc04]Bronze Sword[-]", Game.Label("HighLayer/EquipmentTipsView/name"));
            EquipmentTipsView.Instance.CloseView();
        }

        [Fact]
        public void TheRulesOfAFunctionShowUntilClosedAndAnOkAlertHasOneButton()
        {
            RulesView.instance.ShowWindow(40);
            Assert.StartsWith("Explore a cave", Game.Label("HighLayer/RulesView/content"));
            Game.Do("click HighLayer/RulesView/btn_close");
            Assert.False(RulesView.Instance.IsOpened);

            bool ok = false;
            ConfirmMgr.Instance.ShowOkAlert("Done", "OK", delegate { ok = true; }, string.Empty);
            Assert.Equal("OK", Game.Label("HighLayer/ConfirmView/btn_ok/label"));
            // An OK alert hides the cancel button, so only OK can close it and run the callback.
            Assert.False(Game.Active("HighLayer/ConfirmView/btn_cancel"));
            Game.Do("click HighLayer/ConfirmView/btn_ok");
            Assert.True(ok);
        }

        [Fact]
        public void ARouletteLogRowTellsWhoWonWhatAndMarksThePlayersOwnWins()
        {
            GameObject row = new GameObject("row");
            // buildView looks for children named name and reward, so the row is built with both
            // before the call.
            new GameObject("name").AddComponent<UILabel>().transform.SetParent(row.transform, false);
            new GameObject("reward").AddComponent<UILabel>().transform.SetParent(row.transform, false);
            RouletteRewardLogItem item = new RouletteRewardLogItem();
            item.buildView(row);

            item.setInfo(new RouletteRewardLogVO { playerName = "Zed", goodsID = 900002, num = 5 });
            // Another player's win is shown in green, with the count in front of the goods name.
            Assert.Equal(("[00ff00]Zed", "[00ff00] won 5Gold"), (Label(row, "name"), Label(row, "reward")));
            item.setInfo(new RouletteRewardLogVO { playerName = MeVo.instance.Name, goodsID = 900002, num = 1 });
            // When the winner's name matches the player's own, the reward text starts with a
            // different colour.
            Assert.StartsWith("[fed600]", Label(row, "reward"));
            item.Hide();
            Assert.False(row.activeSelf);
            Object.Destroy(row);
        }

        private static string Label(GameObject row, string path)
        {
            // Finds the UILabel at the given child path of the row and returns its text.
            return NGUITools.FindInChild<UILabel>(row, path).text;
        }
    }
}
