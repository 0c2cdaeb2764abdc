/*
 * Drives the mall, top-up, shop and reward screens inside the one running game, which Game.Start
 * launches only on its first call. Each test opens a screen, feeds server replies through
 * WorldTests.Receive, runs frames or host clicks, then checks labels, active objects and the
 * requests the game tried to send. The constructor logs in, then swaps the game's connection for a
 * recorder, so every outgoing request lands in a list as "frame.msg hexbody" and none leaves the
 * process. Dispose puts back the connection, SDK type, money mode and function mode saved when the
 * test instance was built. Dispose also closes the mall and waiting screens. Anything else a test
 * changes, it undoes in its own finally block, because later tests see the same singletons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Plugins.SDKManager;
using com.game;
using com.game.consts;
using com.game.module.GiftLuckyRoulette;
using com.game.module.LoginAward;
using com.game.module.Mall;
using com.game.module.TurnPlate;
using com.game.module.Store;
using com.game.module.login;
using com.game.Public.Confirm;
using com.game.start;
using com.game.vo;
using com.net.interfaces;
using Com.Game.Module.Activity;
using Com.Game.Module.CommonNewItemsAlert;
using Com.Game.Module.Exchange;
using Com.Game.Module.GoldBox;
using Com.Game.Module.Waiting;
using PCustomDataType;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The mall, top-up and rewards: the shops, the mall's pay and first-purchase tabs, the VIP
    /// offers, the point exchange, sign-in, gifts, the roulette and buying gold.
    /// </summary>
    public class MallTests : IDisposable
    {
        /// <summary>The connection while a test runs: it keeps each request as "frame.msg hexbody".</summary>
        private sealed class Requests : ISocket
        {
            /// <summary>
            /// Requests in the order they were sent. The constructor clears this list after setup,
            /// so assertions see only what the test's own actions caused.
            /// </summary>
            public readonly List<string> sent = new List<string>();
            /// <summary>
            /// Reports a live link and a successful connect so the game goes ahead and sends.
            /// receive yields nothing, so replies in these tests come only from WorldTests.Receive.
            /// </summary>
            public bool connected { get { return true; } }
            public bool connect() { return true; }
            public void close() { }
            public INetData receive() { return null; }
            public float lastDelay { get { return 0; } }

            public void send(MemoryStream msdata, byte frame, byte msg)
            {
                // Frame and msg are written in decimal, then a space, then the body as lowercase
                // hex. Trim removes the trailing space when the body is empty, so a bodiless
                // request reads "29.10" and not "29.10 ". For example, frame 15, msg 2 and the
                // single byte 3 give "15.2 03".
                sent.Add((frame + "." + msg + " " + Convert.ToHexString(msdata.ToArray()).ToLowerInvariant()).Trim());
            }
        }

        /// <summary>
        /// The game's own connection before the swap; Dispose assigns it back.
        /// </summary>
        private readonly ISocket socket;
        private readonly Requests requests = new Requests();
        /// <summary>
        /// These are read once per test instance, and xUnit builds a fresh instance for each test.
        /// Each test therefore restores the values that held when it started, even if an earlier
        /// test left them changed.
        /// </summary>
        private readonly int sdkType = SDKManager.instance.SDKType;
        private readonly FUNCTION_MODE funcMode = GameConfig.FuncMode;

        public MallTests()
        {
            Game.Start();
            WorldTests.LogIn();
            socket = AppNet.gameNet;
            // From here on, every send goes into requests.sent instead of over the network.
            AppNet.gameNet = requests;
            // What AppFacde.InitAfterIntoScene does on entering the world: the mall's control
            // listens (and asks for its first offers, behind the waiting overlay).
            MallControl.Instance.ToString();
            // Calling ToString only touches Instance so that the control singleton gets created;
            // the string is discarded.
            ExchangeControl.Instance.ToString();
            // Closing the overlay and clearing the list leave every test starting with no overlay
            // and no recorded requests.
            WaitingView.Instance.CloseView();
            requests.sent.Clear();
        }

        public void Dispose()
        {
            // SDKManager's type is restored here and answersPaid is reset to false, so the unpaid
            // answer is the default in each test.
            AppNet.gameNet = socket;
            SDKManager.instance.SDKType = sdkType;
            SDKManager.instance.answersPaid = false;
            // Runs after the SDK type is restored, the same order the top-up test uses, so the
            // money mode matches the restored type.
            GameConfig.initMoneyMode();
            // Key 100 of the key-string table carries the function mode as the text of its integer
            // value. The top-up test writes "1" there, and this line writes back the mode saved at
            // construction.
            GameConfig.setKeyStringDic(new List<PKeyString> { new PKeyString { key = 100, val = ((int)funcMode).ToString() } });
            MallMainView.Instance.CloseView();
            WaitingView.Instance.CloseView();
            // One frame lets the closes take effect before the next test opens anything.
            PlayerLoop.RunFrame(1f / 30);
        }

        private static string Message
        {
            // The label where the game's short notices appear. Tests read it straight after the
            // action expected to set it.
            get { return Game.Label("TopLayer/Message"); }
        }

        /// <summary>The player's payments (45.3): the amounts bought once and the month card's days.</summary>
        private static void PayInfo(ushort monthCardDays, params uint[] bought)
        {
            // The field order must match what the 45.3 reader expects: a uint loop of amounts,
            // then a ushort of days. For example, PayInfo(5, 6) writes the list {6} followed by 5.
            MemoryStream body = new MemoryStream();
            proto_util.writeLoopUInt(body, new List<uint>(bought));
            proto_util.writeUShort(body, monthCardDays);
            WorldTests.Receive(45, 3, body);
        }

        /// <summary>The player's VIP level and exp (32.1).</summary>
        private static void VipInfo(byte vip, uint exp)
        {
            // Body layout for 32.1: one unsigned byte for the level, then a uint for the exp.
            MemoryStream body = new MemoryStream();
            proto_util.writeUByte(body, vip);
            proto_util.writeUInt(body, exp);
            WorldTests.Receive(32, 1, body);
        }

        /// <summary>
        /// The status travels as a single byte, so the cast keeps only the low 8 bits of the enum
        /// value.
        /// </summary>
        private static void FirstPayState(MallMode.FirstPayStatus state)
        {
            WorldTests.Receive(29, 9, new MemoryStream(new byte[] { (byte)state }));
        }

        /// <summary>
        /// Returns the grid's direct children by name, in transform order. That is the order on
        /// screen, which lets tests check how rows are sorted.
        /// </summary>
        private static List<string> Rows(string grid)
        {
            List<string> names = new List<string>();
            foreach (Transform row in Commands.Find(grid).transform)
            {
                names.Add(row.name);
            }
            return names;
        }

        [Fact]
        public void TheDuelsShopOpensTheConversionTabAtTheDuelShopAndAnotherTabOpensItsShop()
        {
            // The view is asked for LongHuScoreStore, and the assertion below expects
            // SHOPTYPE_PVPDUEL. So the conversion tab maps that store type onto the duel shop.
            MallShopView.Instance.OpenView(MallShopView.OpenType.Conversion, StoreShopConst.StoreType.LongHuScoreStore);
            try
            {
                // The labels are filled only after a frame, so one runs before anything is read.
                PlayerLoop.RunFrame(1f / 30);
                const string tabs = "TopLayer/MallShopView/conversion/tab/scrollview/Grid/";
                Assert.Equal("Duel shop", Game.Label("TopLayer/MallShopView/conversion/StoreView/title"));
                Assert.Equal(StoreShopConst.StoreType.SHOPTYPE_PVPDUEL, StoreShopView.Instance.storeType);

                // The art groups the tabs; here the one that is on is turned off first.
                Game.Do("click " + tabs + "toggle2");
                // With toggle2 turned off, clicking toggle4 switches the store view to the
                // expedition shop, and its title changes.
                Game.Do("click " + tabs + "toggle4");
                Assert.Equal("Expedition shop", Game.Label("TopLayer/MallShopView/conversion/StoreView/title"));
            }
            finally
            {
                // The close sits in finally, so a failed assertion does not leave the shop open
                // for later tests. The check that the store view closed with it runs after one
                // more frame.
                MallShopView.Instance.CloseView();
            }
            PlayerLoop.RunFrame(1f / 30);
            Assert.False(StoreShopView.Instance.IsOpened);
        }

        [Fact]
        public void TheMallOpensOnTopUpWithThePayModesPackagesTheMonthCardLastWhileItRunsAndTheBonusesOfThePayInfo()
        {
            // Sets function mode "1" through key 100. Dispose writes the saved mode back.
            GameConfig.setKeyStringDic(new List<PKeyString> { new PKeyString { key = 100, val = "1" } });
            // The month card has 5 days left, and the 6 package counts as bought before.
            PayInfo(5, 6);
            MallMainView.Instance.OpenView(MallMainView.OpenType.Pay);
            PlayerLoop.RunFrame(1f / 30);
            const string grid = "TopLayer/MallView/pay/scrollView/grid/";
            // The month card row "1" comes last because the card is running (5 days). The other
            // rows keep their order.
            Assert.Equal(new List<string> { "2", "3", "4", "1" }, Rows(grid));
            Assert.Equal("Month card: 300 diamonds", Game.Label(grid + "1/name"));
            Assert.Equal("[03cc04]First time: +300 diamonds", Game.Label(grid + "3/desc"));
            // 6 was bought before: no first-time bonus, and no plain bonus either.
            Assert.Equal("", Game.Label(grid + "2/desc"));
            Assert.Equal("6 yuan", Game.Label(grid + "2/price"));

            // The month card is sold again only with 3 days or fewer left.
            Game.Do("click " + grid + "1");
            // 5 days is more than 3, so the click is refused with a notice and no confirm dialog
            // opens.
            Assert.Equal("Your month card has more than 3 days left.", Message);
            Assert.False(Game.Active("HighLayer/ConfirmView"));

            // The English version sells its own packages, in dollars; with no card running, the
            // month card keeps its place.
            MallMainView.Instance.CloseView();
            // initMoneyMode must run after the SDK type changes. PayInfo(0) then clears the bought
            // list and the card days before the view reopens.
            SDKManager.instance.SDKType = SDKChannelConstants.SDK_BAIDU_ENG;
            GameConfig.initMoneyMode();
            PayInfo(0);
            MallMainView.Instance.OpenView(MallMainView.OpenType.Pay);
            PlayerLoop.RunFrame(1f / 30);
            Assert.Equal(new List<string> { "11", "12" }, Rows(grid));
            Assert.Equal("$4.99", Game.Label(grid + "12/price"));
        }

        [Fact]
        public void BuyingAPackageAsksToConfirmThenTheTestServerRefusesPaymentAndNothingReachesTheStoreOrServer()
        {
            PayInfo(0);
            MallMainView.Instance.OpenView(MallMainView.OpenType.Pay);
            PlayerLoop.RunFrame(1f / 30);
            // Saved so the end of the test can show that none of the three refused attempts added
            // an SDK report.
            int reports = SDKManager.instance.reports.Count;
            Game.Do("click TopLayer/MallView/pay/scrollView/grid/3");
            Assert.Equal("Spend 30 yuan on 300 diamonds?", Game.Label("HighLayer/ConfirmView/tips"));
            Game.Do("click HighLayer/ConfirmView/btn_ok");
            // Confirms the game is in test-server mode, the mode whose refusal message the
            // assertions expect.
            Assert.Equal(RunMode.TEST_SERVER, AppStart.RunMode);
            Assert.Equal("No payment on the test server.", Message);

            // An English build first asks the payment channel, then meets the same refusal.
            SDKManager.instance.SDKType = SDKChannelConstants.SDK_OFFICIAL_ENGLISH;
            // Both the SDK manager's and AppStart's type are switched. The finally below restores
            // AppStart's type, and Dispose restores the SDK manager's.
            AppStart.SDKType = SDKChannelConstants.SDK_OFFICIAL_ENGLISH;
            try
            {
                Game.Do("click TopLayer/MallView/pay/scrollView/grid/3");
                Game.Do("click HighLayer/ConfirmView/btn_ok");
                Game.Do("click TopLayer/PaySelectView/GooglePayBtn");
            }
            finally
            {
                AppStart.SDKType = sdkType;
            }
            // Choosing the Google button set the view's pay channel before the refusal came.
            Assert.Equal("google", PayView.Instance.PayChannel);
            Assert.Equal("No payment on the test server.", Message);

            // The hidden test purchase, kept for phones, is refused there too.
            RuntimePlatform platform = Application.platform;
            // Application.platform is shared by every test, so it is switched to Android only
            // around TestPay and restored in finally.
            Application.platform = RuntimePlatform.Android;
            try
            {
                PayView.Instance.TestPay();
            }
            finally
            {
                Application.platform = platform;
            }
            Assert.Equal("No test payment on the test server.", Message);
            // The three refusals left neither an SDK report nor a request, so each stopped before
            // reaching the SDK or the server.
            Assert.Equal(reports, SDKManager.instance.reports.Count);
            Assert.Empty(requests.sent);
        }

        [Fact]
        public void AStorePaymentAnsweredUnpaidReportsNothingAndOnlyAPaidOneIsReportedToTheServer()
        {
            // payCallback routes SDKPay's answer into PayView.PayComplete, the path that reports
            // to the server. With answersPaid still false from Dispose, the first payment comes
            // back unpaid.
            SDKManager.instance.SDKType = SDKChannelConstants.SDK_YINGYONGBAO;
            SDKManager.instance.payCallback = PayView.Instance.PayComplete;
            SDKManager.instance.SDKPay(new SDKPayData { amount = 30, productNum = "300" });
            Assert.Empty(requests.sent);

            // Only after answersPaid is set does the same payment produce exactly one request, a
            // 45.4.
            SDKManager.instance.answersPaid = true;
            SDKManager.instance.SDKPay(new SDKPayData { amount = 30, productNum = "300" });
            Assert.Single(requests.sent);
            Assert.StartsWith("45.4 ", requests.sent[0]);
        }

        [Fact]
        public void TheTopUpTabShowsWhatTheNextVipLevelTakesAndVip15AsTheTopLevel()
        {
            const string vip = "TopLayer/MallView/pay/vip/";
            try
            {
                // VIP 4 with 3000 exp. The progress shows 3000/5000, so VIP5 needs 5000, and the
                // tip's 2000 yuan is 5000 − 3000. The tip also gives that amount as 40000
                // diamonds.
                VipInfo(4, 3000);
                MallMainView.Instance.OpenView(MallMainView.OpenType.Pay);
                PlayerLoop.RunFrame(1f / 30);
                Assert.Equal(("Top up [03cc04]2000[-] yuan ([03cc04]40000[-] diamonds) more for VIP5", "3000/5000"), (Game.Label(vip + "recharge_tips"), Game.Label(vip + "exp_progress_bar/progress_value")));
                // The 32.1 reply reaches the open view without a frame. At VIP 15, the tip
                // switches to the top-level text.
                VipInfo(15, 2000000);
                Assert.Equal("You are at the top VIP level.", Game.Label(vip + "recharge_tips"));
            }
            finally
            {
                // The VIP level and exp go back to 0 for later tests, even if an assertion failed.
                VipInfo(0, 0);
            }
        }

        [Fact]
        public void TheFirstPurchaseButtonGoesToTopUpBeforeAPurchaseClaimsAfterItAndIsOffOnceClaimed()
        {
            const string button = "TopLayer/MallView/firstpay/right/btn_pay";
            // CANNOT (no purchase yet) makes the button read Top up. Clicking it switches the mall
            // to the pay tab and closes the first-purchase tab.
            FirstPayState(MallMode.FirstPayStatus.CANNOT);
            MallMainView.Instance.OpenView(MallMainView.OpenType.FirstPay);
            PlayerLoop.RunFrame(1f / 30);
            Assert.Equal("Dragon Blade", Game.Label("TopLayer/MallView/firstpay/left/name"));
            Assert.Equal("Top up", Game.Label(button + "/Label"));
            Game.Do("click " + button);
            Assert.True(PayView.Instance.IsOpened);
            Assert.False(FirstPayView.Instance.IsOpened);

            // Payment closed: the button only says so.
            LoginMode.Instance.PaymentOpened = false;
            try
            {
                // The view is reopened so it reads PaymentOpened afresh. With payment closed, the
                // top-up menu entry is hidden and the button only shows a notice.
                MallMainView.Instance.CloseView();
                MallMainView.Instance.OpenView(MallMainView.OpenType.FirstPay);
                PlayerLoop.RunFrame(1f / 30);
                Assert.False(Game.Active("TopLayer/MallView/function/grid/1btn_menu_chongzhi"));
                Assert.Equal("Payment closed", Game.Label(button + "/Label"));
                Game.Do("click " + button);
                Assert.Equal("Payment is closed.", Message);
            }
            finally
            {
                // Payment is reopened in finally; the rest of this test and later tests expect it
                // open.
                LoginMode.Instance.PaymentOpened = true;
            }

            // CANGET arrives while the view is open. The label becomes Claim and the red-dot child
            // on the first-purchase menu entry shows.
            FirstPayState(MallMode.FirstPayStatus.CANGET);
            Assert.Equal("Claim", Game.Label(button + "/Label"));
            Assert.True(Game.Active("TopLayer/MallView/function/grid/0btn_menu_firstpay/hhhd"));
            Game.Do("click " + button);
            // The claim request has an empty body, so it is recorded as just "29.10".
            Assert.Equal(new List<string> { "29.10" }, requests.sent);
            // A reply of two zero bytes closes the mall and opens the treasure view with the
            // reward. It also moves the status to HASGET.
            WorldTests.Receive(29, 10, new MemoryStream(new byte[] { 0, 0 }));
            Assert.False(MallMainView.Instance.IsOpened);
            Assert.Equal("Dragon Blade", Game.Label("HighLayer/CommonGetTreasureView/name"));
            Assert.Equal(MallMode.FirstPayStatus.HASGET, MallMode.Instance.firstPayStatus);
            Game.Do("click HighLayer/CommonGetTreasureView/btn_ok");

            // Claimed: the tab is gone and the mall opens on top-up.
            MallMainView.Instance.OpenView(MallMainView.OpenType.FirstPay);
            PlayerLoop.RunFrame(1f / 30);
            // With HASGET, the first-purchase menu entry is hidden. Asking for the FirstPay tab
            // lands on the pay view instead.
            Assert.False(Game.Active("TopLayer/MallView/function/grid/0btn_menu_firstpay"));
            Assert.True(PayView.Instance.IsOpened);
            // The status goes back to CANNOT so later tests start before any purchase.
            FirstPayState(MallMode.FirstPayStatus.CANNOT);
        }

        [Fact]
        public void TheVipOffersListTheirPageAndBuyingOneSendsItsRequestUnlessTheVipLevelIsTooLow()
        {
            // Opening the Vip tab sends 15.2 with body 03 at once, before any frame runs.
            MallShopView.Instance.OpenView(MallShopView.OpenType.Vip, StoreShopConst.StoreType.SHOPTYPE_ARENA);
            try
            {
                Assert.Equal(new List<string> { "15.2 03" }, requests.sent);
                MemoryStream body = new MemoryStream();
                // The reply leads with the same byte 3, and GetLimitGoods(3, 1) later looks the
                // offer up under it. The two offers are sent with order 2 first.
                proto_util.writeUByte(body, 3);
                PLimitGoods.writeLoop(body, new List<PLimitGoods>
                {
                    new PLimitGoods { id = 2, order = 2, name = "Dragon pack", describe = "", moneyType = 2, price = 500, vipLimit = 3, count = 1, sum = 1,
                        items = new List<PKeyValue> { new PKeyValue { key = 110001, val = 1 }, new PKeyValue { key = 110002, val = 1 }, new PKeyValue { key = 140001, val = 1 },
                        new PKeyValue { key = 140002, val = 1 }, new PKeyValue { key = 130001, val = 1 } } },
                    new PLimitGoods { id = 1, order = 1, name = "Spirit pack", describe = "Five essences", moneyType = 2, price = 80, value = 100,
                        count = 2, sum = 2, items = new List<PKeyValue> { new PKeyValue { key = 110001, val = 5 } } }
                });
                WorldTests.Receive(15, 2, body);
                PlayerLoop.RunFrame(1f / 30);
                const string grid = "TopLayer/MallShopView/vip/scrollView/grid/";
                // The rows come out sorted by order, so the offer with order 1 is listed first
                // even though it arrived second.
                Assert.Equal(new List<string> { "1:1", "2:2" }, Rows(grid));
                // A row has four item slots and shows its first four items.
                Assert.Equal((true, false), (Game.Active(grid + "2:2/items/3"), Game.Active(grid + "2:2/items/4")));
                // The old price shows the offer's value (100) and the current price shows its
                // price (80). The icon for moneyType 2 is the "zuanshi" sprite.
                Assert.Equal(("Spirit pack", "100", "80"), (Game.Label(grid + "1:1/name"), Game.Label(grid + "1:1/price/old_price"), Game.Label(grid + "1:1/price/cur_price")));
                Assert.Equal("zuanshi", Commands.Find(grid + "1:1/price/cur_price/icon").GetComponent<UISprite>().spriteName);

                requests.sent.Clear();
                // The Dragon pack has vipLimit 3, and the click is refused locally. The request
                // list after the next click holds only the Spirit pack's request.
                Game.Do("click " + grid + "2:2/btn_buy");
                Assert.Equal("Your VIP level is too low.", Message);
                Game.Do("click " + grid + "1:1/btn_buy");
                Assert.Equal(new List<string> { "15.1 030000000100000001" }, requests.sent);

                // The reply gives the goods and counts the offer down.
                body = new MemoryStream();
                // The 15.1 reply is a ushort 0, then the same type byte 3 and two uints of 1.
                // After it, the Spirit pack's count falls from 2 to 1, and the alert shows 5, the
                // amount of its single item.
                proto_util.writeUShort(body, 0);
                proto_util.writeUByte(body, 3);
                proto_util.writeUInt(body, 1);
                proto_util.writeUInt(body, 1);
                WorldTests.Receive(15, 1, body);
                Assert.Equal(1u, MallMode.Instance.GetLimitGoods(3, 1).count);
                Assert.Equal(("Bought", "5"), (Game.Label("HighLayer/CommonNewItemsAlertView/title"), Game.Label("HighLayer/CommonNewItemsAlertView/grid/1/num")));
            }
            finally
            {
                CommonNewItemsAlertView.Instance.CloseView();
                MallShopView.Instance.CloseView();
            }
        }

        [Fact]
        public void ThePointExchangeShowsItsSlotsAgainstTheBalanceAndExchangingSendsTheSlotsPlace()
        {
            ExchangeView.Instance.OpenViewForPvP();
            try
            {
                // Opening for PvP sends these two requests in this order, before any reply.
                Assert.Equal(new List<string> { "16.1 01", "3.51 01" }, requests.sent);
                MemoryStream body = new MemoryStream();
                body.Write(new byte[] { 1, 0, 0, 0, 250 }, 0, 5);
                // After this 3.51 reply, the balance label reads 250. That balance is what the
                // slot prices are compared against.
                WorldTests.Receive(3, 51, body);
                List<PExchange> slots = new List<PExchange>();
                // Slot n costs 100·n points. Slot 2 (200 ≤ 250) shows yellow and slot 3 (300 >
                // 250) shows red. Slot 6, with status 2, hides its button and shows its tips.
                for (byte pos = 1; pos <= 6; pos++)
                {
                    slots.Add(new PExchange { pos = pos, goodsId = 110001, num = pos, point = 100u * pos, status = (byte)(pos == 6 ? 2 : 1) });
                }
                body = new MemoryStream();
                proto_util.writeUByte(body, 1);
                PExchange.writeLoop(body, slots);
                // A trailing uint follows the slot loop in the 16.1 reply, and the reader expects
                // it.
                proto_util.writeUInt(body, 0);
                WorldTests.Receive(16, 1, body);
                const string items = "HighLayer/ExchangeView/items/";
                Assert.Equal("250", Game.Label("HighLayer/ExchangeView/point/pointvalue"));
                Assert.Equal(("200", ColorConst.FONT_YELLOW), (Game.Label(items + "2/pointvalue"), Commands.Find(items + "2/pointvalue").GetComponent<UILabel>().color));
                Assert.Equal(ColorConst.FONT_RED, Commands.Find(items + "3/pointvalue").GetComponent<UILabel>().color);
                Assert.False(Game.Active(items + "6/btn_exchange"));
                Assert.True(Game.Active(items + "6/tips"));

                requests.sent.Clear();
                Game.Do("click " + items + "2/btn_exchange");
                // The request ends with the clicked slot's pos, 2.
                Assert.Equal(new List<string> { "16.2 0102" }, requests.sent);
                // A two-zero-byte reply shows the success notice.
                WorldTests.Receive(16, 2, new MemoryStream(new byte[] { 0, 0 }));
                Assert.Equal("Exchanged.", Message);
            }
            finally
            {
                ExchangeView.Instance.CloseView();
            }
        }

        [Fact]
        public void BuyingGoldSendsItsRequestTheReplyShowsTheGoldWithItsCritsAndABatchBeyondTheDiamondsAsksToRecharge()
        {
            GoldBoxView.Instance.OpenView();
            try
            {
                // Opening the gold box sends 3.42 with an empty body.
                Assert.Equal(new List<string> { "3.42" }, requests.sent);
                MemoryStream body = new MemoryStream();
                // The reply holds a ushort 2, a ushort 8 (the buys left), a uint 20, a uint 10000
                // (the gold per buy) and a uint 200 (the batch's diamond price).
                proto_util.writeUShort(body, 2);
                proto_util.writeUShort(body, 8);
                proto_util.writeUInt(body, 20);
                proto_util.writeUInt(body, 10000);
                proto_util.writeUInt(body, 200);
                WorldTests.Receive(3, 42, body);
                Assert.Equal(("8 buys left today", "10000"), (Game.Label("HighLayer/GoldBoxView/times"), Game.Label("HighLayer/GoldBoxView/gold")));

                requests.sent.Clear();
                Game.Do("click HighLayer/GoldBoxView/btn_buy");
                Assert.Equal(new List<string> { "3.43 01" }, requests.sent);
                // The result reads 20000, twice the 10000 shown for one buy.
                WorldTests.Receive(3, 43, new MemoryStream(new byte[] { 0, 0, 0, 1, 2 }));
                Assert.Equal("You got 20000 gold.", Game.Label("HighLayer/GoldBoxView/result"));

                // The server's refusal shows its reason.
                WorldTests.Receive(3, 43, new MemoryStream(new byte[] { 0, 3 }));
                // A reply whose second byte is non-zero is shown as a notice, not as a result.
                Assert.Equal("Not enough diamonds.", Message);

                // 200 diamonds for the batch, 100 held: nothing is sent, the recharge is offered.
                requests.sent.Clear();
                // The batch costs more diamonds than the player holds, so it is refused before any
                // request. The confirm dialog offers a recharge instead, and the test cancels it.
                Game.Do("click HighLayer/GoldBoxView/btn_batch");
                Assert.Empty(requests.sent);
                Assert.Equal("Not enough diamonds. Recharge now?", Game.Label("HighLayer/ConfirmView/tips"));
                Game.Do("click HighLayer/ConfirmView/btn_cancel");
            }
            finally
            {
                // The confirm dialog is closed in finally too, in case the cancel click never ran.
                ConfirmView.Instance.CloseView();
                GoldBoxView.Instance.CloseView();
            }
        }

        [Fact]
        public void TheGiftsScreenShowsOnceItsRepliesAreInAndClaimsALevelAndAnOnlineGift()
        {
            ActivityView.Instance.OpenView();
            try
            {
                // The three requests go out on opening, but the view stays hidden until their
                // replies are in.
                Assert.Equal(new List<string> { "29.0", "29.7", "29.5" }, requests.sent);
                Assert.False(Game.Active("MiddleLayer/ActivityView"));
                WorldTests.Receive(29, 0, new MemoryStream(new byte[] { 2, 0, 1, 1 }));
                WorldTests.Receive(29, 7, new MemoryStream(new byte[] { 0, 0 }));
                // The first online gift taken, the next one due now.
                WorldTests.Receive(29, 5, new MemoryStream(new byte[] { 0, 0, 0, 0, 1 }));
                // One frame after the three replies, the view shows with its grids filled.
                PlayerLoop.RunFrame(1f / 30);
                const string view = "MiddleLayer/ActivityView/";
                Assert.True(Game.Active(view + "right_dl/grid/10001/Ok"));
                Assert.Equal("Claim", Game.Label(view + "right_dl/grid/10002/btn_get/Label"));
                // Level 12: the level 10 gift can be claimed, the level 20 one not yet.
                Assert.Equal("Not yet", Game.Label(view + "right_dj/grid/10020/btn_get/Label"));
                Assert.True(Game.Active(view + "right_zx/grid/10005/Ok"));

                requests.sent.Clear();
                Game.Do("click " + view + "right_dj/grid/10010/btn_get");
                Game.Do("click " + view + "right_zx/grid/10015/btn_get");
                // The level-gift request carries one byte, while the online-gift request has no
                // body.
                Assert.Equal(new List<string> { "29.8 01", "29.6" }, requests.sent);
                // The level-gift reply marks gift 10010 as taken. The alert shows 10, which the
                // asserted "Level gift" title puts on that gift.
                WorldTests.Receive(29, 8, new MemoryStream(new byte[] { 0, 0, 1 }));
                Assert.True(Game.Active(view + "right_dj/grid/10010/Ok"));
                Assert.Equal(("Level gift", "10"), (Game.Label("HighLayer/CommonNewItemsAlertView/title"), Game.Label("HighLayer/CommonNewItemsAlertView/grid/1/num")));
                CommonNewItemsAlertView.Instance.CloseView();
                // After the online-gift reply, 10015 is marked taken and the timer for the next
                // gift is set.
                WorldTests.Receive(29, 6, new MemoryStream(new byte[] { 0, 0, 2 }));
                Assert.True(Game.Active(view + "right_zx/grid/10015/Ok"));
                // The next online gift comes 45 minutes on.
                Assert.InRange(ActivityMode.Instance.OnlineGiftTime, 2699f, 2700f);
                // No waiting overlay is left once all replies are in.
                Assert.False(WaitingView.Instance.IsOpened);
            }
            finally
            {
                CommonNewItemsAlertView.Instance.CloseView();
                ActivityView.Instance.CloseView();
                // The timer is cleared so later tests do not start with a pending online gift.
                ActivityMode.Instance.OnlineGiftTime = 0;
            }
        }

        [Fact]
        public void TheRouletteSpinsToTheWonSlotOnItsReplyLogsTheWinAndRefusesASpinWithNoneLeft()
        {
            // Wheel 7 has 1 of its 3 spins left and two rewards. The spin reply below wins the
            // second reward, 110001 × 5.
            PLuckyRoulette wheel = new PLuckyRoulette { id = 7, name = "Lucky wheel", desc = "", count = 1, sum = 3, sweetPrompt = "",
                reward = new List<PKeyValue> { new PKeyValue { key = 900002, val = 1000 }, new PKeyValue { key = 110001, val = 5 } } };
            MemoryStream body = new MemoryStream();
            PLuckyRoulette.writeLoop(body, new List<PLuckyRoulette> { wheel });
            // The wheel list is received before the view opens, so the view finds it on opening.
            WorldTests.Receive(29, 35, body);
            GiftLuckyRouletteView.Instance.OpenView();
            // Others' wins come with the log reply.
            void MirasWin()
            {
                // Log reply layout: a uint wheel id, a short entry count, then each entry as a
                // name string, an item id and an amount.
                MemoryStream reply = new MemoryStream();
                proto_util.writeUInt(reply, 7);
                proto_util.writeShort(reply, 1);
                proto_util.writeString(reply, "Mira");
                proto_util.writeUInt(reply, 900002);
                proto_util.writeUInt(reply, 1000);
                WorldTests.Receive(29, 37, reply);
            }
            try
            {
                PlayerLoop.RunFrame(1f / 30);
                const string view = "MiddleLayer/GiftLuckyRoulette/";
                Assert.Equal("Spins left: 1/3", Game.Label(view + "lab_surplus"));
                // Opening asks for the log of wheel 7 and nothing else.
                Assert.Equal(new List<string> { "29.37 00000007" }, requests.sent);
                MirasWin();

                requests.sent.Clear();
                Game.Do("click " + view + "btn_openOne");
                // The spin request carries the wheel id, 7.
                Assert.Equal(new List<string> { "29.36 00000007" }, requests.sent);
                body = new MemoryStream();
                // The spin reply is a ushort 0 (success), the wheel id, then the won item id and
                // amount.
                proto_util.writeUShort(body, 0);
                proto_util.writeUInt(body, 7);
                proto_util.writeUInt(body, 110001);
                proto_util.writeUInt(body, 5);
                WorldTests.Receive(29, 36, body);
                // 5.5 seconds of frames let the spin animation end before the arrow's angle and
                // the log are read.
                PlayerLoop.Run(5.5f, 1f / 30);
                // Nine turns and one slot of 36 degrees clockwise: -3276, that is 324.
                Assert.InRange(Commands.Find(view + "arrow").transform.localEulerAngles.z, 323.9f, 324.1f);
                // The player's own win ("Hero", in yellow) is listed before Mira's (in green).
                Transform log = Commands.Find(view + "right_up/logGrid").transform;
                Assert.Equal("[fed600]Hero", log.GetChild(1).Find("name").GetComponent<UILabel>().text);
                Assert.Equal("[00ff00]Mira", log.GetChild(2).Find("name").GetComponent<UILabel>().text);
                Assert.Equal(("Lucky roulette", "Spins left: 0/3"), (Game.Label("HighLayer/CommonNewItemsAlertView/title"), Game.Label(view + "lab_surplus")));

                requests.sent.Clear();
                // With 0 of 3 spins left, the click is refused locally and no request is sent.
                Game.Do("click " + view + "btn_openOne");
                Assert.Equal("No spins left.", Message);
                Assert.Empty(requests.sent);

                // Opened again, the new screen shows the roulette and its log.
                CommonNewItemsAlertView.Instance.CloseView();
                // The reopened view reads the stored wheel and shows 0/3. After a fresh log reply,
                // Mira's entry is at child 1.
                GiftLuckyRouletteView.Instance.CloseView();
                GiftLuckyRouletteView.Instance.OpenView();
                PlayerLoop.RunFrame(1f / 30);
                Assert.Equal("Spins left: 0/3", Game.Label(view + "lab_surplus"));
                MirasWin();
                log = Commands.Find(view + "right_up/logGrid").transform;
                Assert.Equal("[00ff00]Mira", log.GetChild(1).Find("name").GetComponent<UILabel>().text);
            }
            finally
            {
                CommonNewItemsAlertView.Instance.CloseView();
                GiftLuckyRouletteView.Instance.CloseView();
                // The stored log is cleared, because the singleton would otherwise carry it into
                // later tests.
                GiftLuckyRouletteMode.Instance.rewardLogList.Clear();
            }
        }

        [Fact]
        public void AnEnglishBuildSharesALevelUpFromLevelTwentyAndTheShareAsksItsReward()
        {
            // AppStart's type selects the English share path; DifferentManager reads it on each
            // call.
            AppStart.SDKType = SDKChannelConstants.SDK_OFFICIAL_ENGLISH;
            int reports = SDKManager.instance.reports.Count;
            try
            {
                // At level 12, the level restored in finally, the share adds no report. At 20, it
                // adds one with the shown text.
                DifferentManager.instance.FacebookShare(FacebookShareType.LEVEL_UP);
                Assert.Equal(reports, SDKManager.instance.reports.Count);
                MeVo.instance.Level = 20;
                DifferentManager.instance.FacebookShare(FacebookShareType.LEVEL_UP);
                Assert.Equal("FacebookShare Scuffle Myth", SDKManager.instance.reports[reports]);
                // The share callback asks for its reward with one request, 33.2 with body 01.
                DifferentManager.instance.FacebookShareCallBack();
                Assert.Equal(new List<string> { "33.2 01" }, requests.sent);

                // Other builds share nothing.
                AppStart.SDKType = SDKChannelConstants.SDK_NONE;
                // With SDK_NONE nothing is shared, so the count stays at reports + 1.
                DifferentManager.instance.FacebookShare(FacebookShareType.GET_TRUMP);
                Assert.Equal(reports + 1, SDKManager.instance.reports.Count);
            }
            finally
            {
                AppStart.SDKType = sdkType;
                // The player's level goes back to 12, the level the gifts test relies on.
                MeVo.instance.Level = 12;
            }
        }

        [Fact]
        public void TheSignInScreenShowsTheMonthAndTappingTodaySignsAndTheReplyMarksTheDay()
        {
            // Grid children are named from 00, so day 4 is "03". outGlow marks the day to sign,
            // and getTag marks a signed day.
            const string Grid = "MiddleLayer/LoginAwardView/content/grid/";
            try
            {
                LoginAwardView.Instance.OpenView();
                Assert.Equal(new List<string> { "29.3" }, requests.sent);
                // Three days signed, today (day 4: an Attack Rune) still to sign.
                WorldTests.Receive(29, 3, new MemoryStream(new byte[] { 3, 2 }));
                Assert.Equal("3/28", Game.Label("MiddleLayer/LoginAwardView/bottom/slider/label"));
                Assert.True(Game.Active(Grid + "03/outGlow"));
                Assert.True(Game.Active(Grid + "00/getTag"));
                // Tapping today's cell sends 29.4 after the earlier 29.3.
                Game.Do("click " + Grid + "03");
                Assert.Equal(new List<string> { "29.3", "29.4" }, requests.sent);
                // The success reply is followed by fresh sign info. Only then does day 03 show as
                // signed, the count read 4/28, and the alert show 1.
                WorldTests.Receive(29, 4, new MemoryStream(new byte[] { 0, 0 }));
                WorldTests.Receive(29, 3, new MemoryStream(new byte[] { 4, 3 }));
                Assert.True(Game.Active(Grid + "03/getTag"));
                Assert.False(Game.Active(Grid + "03/outGlow"));
                Assert.Equal("4/28", Game.Label("MiddleLayer/LoginAwardView/bottom/slider/label"));
                Assert.Equal("1", Game.Label("HighLayer/CommonNewItemsAlertView/grid/1/num"));
            }
            finally
            {
                LoginAwardView.Instance.CloseView();
                CommonNewItemsAlertView.Instance.CloseView();
                // The sign info is cleared so the next test starts with none.
                LoginAwardMode.Instance.signInfo = null;
            }
        }

        [Fact]
        public void SigningInSendsItsRequestAndTheRepliesMarkTheDayOrTellWhyNot()
        {
            LoginAwardMode mode = LoginAwardMode.Instance;
            List<int> codes = new List<int>();
            com.game.module.test.DataUpateHandler listen = (sender, code) => codes.Add(code);
            mode.dataUpdated += listen;
            try
            {
                // ApplySignInfo sends 29.3. With this reply, ShowTips is true while today is still
                // unsigned.
                mode.ApplySignInfo();
                WorldTests.Receive(29, 3, new MemoryStream(new byte[] { 4, 2 }));
                Assert.Equal((4, true), (mode.signInfo.times, mode.ShowTips));
                mode.ApplyGetSignAward();
                Assert.Equal(new List<string> { "29.3", "29.4" }, requests.sent);
                WorldTests.Receive(29, 4, new MemoryStream(new byte[] { 0, 0 }));
                WorldTests.Receive(29, 3, new MemoryStream(new byte[] { 5, 3 }));
                // Each 29.3 reply raises UPDATE_SIGN, and the successful 29.4 raises
                // UPDATE_GETSIGNREAWARD between them. Once today is signed, ShowTips turns false.
                Assert.Equal(new List<int> { mode.UPDATE_SIGN, mode.UPDATE_GETSIGNREAWARD, mode.UPDATE_SIGN }, codes);
                Assert.Equal((5, false), (mode.signInfo.times, mode.ShowTips));

                // A 29.4 reply with a non-zero second byte shows the failure notice and raises no
                // event, so the count stays at 3.
                WorldTests.Receive(29, 4, new MemoryStream(new byte[] { 0, 1 }));
                Assert.Equal("The request failed.", Message);
                Assert.Equal(3, codes.Count);
            }
            finally
            {
                // The handler is removed in finally, so it does not outlive the test on the shared
                // singleton.
                mode.dataUpdated -= listen;
                mode.signInfo = null;
            }
        }
    }
}
