/*
 * Drives the forge, rune, wing and bag-selling screens the way a player would, then checks both
 * what those screens send and how they redraw. Each test feeds the game state it needs as server
 * replies, built into byte bodies and passed to WorldTests.Receive. It then clicks through Game.Do
 * and reads labels or the next request captured by a TestServer. The constructor starts the game
 * and logs in before every test, and Dispose closes every opened view and resets the bag,
 * equipment, level and gold, so the tests can run in any order. Tests inside a TestServer block
 * assert on each request in the order it is sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.com.game.module.Alchemy;
using Assets.Scripts.com.game.module.Alchemy.Polish;
using Assets.Scripts.com.game.module.Alchemy.Wing;
using Assets.Scripts.com.game.module.Role.Goods;
using Com.Game.Module.Role;
using Com.Game.Module.Waiting;
using com.game;
using com.game.module.main;
using com.game.module.Mall;
using com.game.module.SystemData;
using com.game.module.test;
using com.game.vo;
using PCustomDataType;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The forge (enhance, upgrade, runes) on the worn equipment, the wings, and selling from the
    /// bag: the requests that the screens send and the replies that redraw them.
    /// </summary>
    public class ForgeTests : IDisposable
    {
        /// <summary>
        /// Path prefix of the enhance panel's right side, joined with child names and passed to
        /// Game.Label and Game.Do.
        /// </summary>
        private const string Right = "MiddleLayer/Alchemy/EquipmentIntensify/right/";
        /// <summary>
        /// Path prefix of the rune tab, used the same way.
        /// </summary>
        private const string Rune = "MiddleLayer/Alchemy/Rune/";

        /// <summary>
        /// xUnit creates a new instance for each test, so this start and login run before every
        /// test.
        /// </summary>
        public ForgeTests()
        {
            Game.Start();
            WorldTests.LogIn();
        }

        /// <summary>
        /// xUnit calls this after each test. The views must be closed so that a later OpenView
        /// builds them afresh.
        /// </summary>
        public void Dispose()
        {
            AlchemyView.Instance.CloseView();
            WingView.Instance.CloseView();
            WingGetView.Instance.CloseView();
            MallMainView.Instance.CloseView();
            GoodsSellView.Instance.CloseView();
            GoodsView.Instance.CloseView();
            GoodsGuideToGetView.Instance.CloseView();
            WaitingView.Instance.CloseView();
            Singleton<RoleMode>.Instance.equipList.Clear();
            Singleton<GoodsMode>.Instance.goodsList.Clear();
            // Level 12 and gold 5000 are the baseline. Tests that change them rely on this reset
            // and do not restore the values themselves.
            MeVo.instance.Level = 12;
            MeVo.instance.gold = 5000;
        }

        /// <summary>
        /// A worn piece with a count of 1 and one equip record holding its colour, enhance level
        /// and the goods ids of any runes set in it.
        /// </summary>
        private static PGoods Piece(uint id, uint goodsId, byte color, byte stren, params uint[] runes)
        {
            PGoods piece = new PGoods { id = id, goodsId = goodsId, count = 1 };
            piece.equip.Add(new PEquip { color = color, stren = stren, gemList = new List<uint>(runes) });
            return piece;
        }

        /// <summary>
        /// A plain bag stack. A count of 0 in a goods reply removes the stack, as the sell and
        /// merge tests show.
        /// </summary>
        private static PGoods Stack(uint id, uint goodsId, ushort count)
        {
            return new PGoods { id = id, goodsId = goodsId, count = count };
        }

        /// <summary>
        /// Writes the goods as one looped list and hands it to the game under the given frame and
        /// message. The tests use 3.3 for worn pieces and 5.1 for bag stacks.
        /// </summary>
        private static void Goods(byte frame, byte msg, params PGoods[] goods)
        {
            MemoryStream body = new MemoryStream();
            PGoods.writeLoop(body, new List<PGoods>(goods));
            WorldTests.Receive(frame, msg, body);
        }

        /// <summary>
        /// A result reply: a code byte, where 0 is success and other codes are refusals, followed
        /// by the id of the piece acted on.
        /// </summary>
        private static void Reply(byte frame, byte msg, byte code, uint id)
        {
            MemoryStream body = new MemoryStream();
            proto_util.writeUByte(body, code);
            proto_util.writeUInt(body, id);
            WorldTests.Receive(frame, msg, body);
        }

        /// <summary>
        /// The fortune reply 3.4: gold first, then a second value that is always 100 here. The
        /// red-dot test shows it sets MeVo.instance.gold.
        /// </summary>
        private static void Fortune(uint gold)
        {
            MemoryStream body = new MemoryStream();
            proto_util.writeUInt(body, gold);
            proto_util.writeUInt(body, 100);
            WorldTests.Receive(3, 4, body);
        }

        /// <summary>A Bronze Sword +3 (501) and a Leather Armour +10 (502) worn, 20 crystals in the bag; the forge opened from the main UI.</summary>
        private static void OpenForge()
        {
            // The armour already holds rune 130002, so the rune tests start with one hole filled
            // on the second piece.
            Goods(3, 3, Piece(501, 20000, 2, 3), Piece(502, 20100, 1, 10, 130002));
            Goods(5, 1, Stack(601, 100001, 20), Stack(602, 130001, 3), Stack(605, 100004, 1), Stack(606, 100005, 1));
            MainView.Instance.OpenView();
            Game.Do("click NoneLayer/MainView/AlchemyView");
            // Runs 0.2 s of frames so the view's delayed setup finishes before any label is read.
            PlayerLoop.Run(0.2f);
        }

        [Fact]
        public void EnhanceSendsItsRequestAndTheRepliesRedrawThePieceTheCrystalsAndTheGold()
        {
            using (TestServer server = new TestServer())
            {
                OpenForge();
                Assert.Equal("[03cc04]Bronze Sword[-] [FED600]+3[-]", Game.Label(Right + "levelAndName"));
                // "20/4" means the 20 crystals of stack 601 against the 4 needed to enhance from
                // +3.
                Assert.Equal(("20/4", "Attack 143 + 11"), (Game.Label(Right + "material1_count"), Game.Label(Right + "propValue")));

                Game.Do("click " + Right + "btn_cer");
                Assert.Equal("14.1 000001f501", server.Next());
                // The replies arrive in order: bag, then gold, then piece, then the result. The
                // labels are checked only after the result reply 14.1, which redraws the panel
                // from the models already updated.
                Goods(5, 1, Stack(601, 100001, 16));
                Fortune(4600);
                Goods(3, 3, Piece(501, 20000, 2, 4));
                Reply(14, 1, 0, 501);
                Assert.Equal("[03cc04]Bronze Sword[-] [FED600]+4[-]", Game.Label(Right + "levelAndName"));
                // The stack fell from 20 to 16 and the sword now needs 5 for +4. Gold went from
                // 5000 to 4600.
                Assert.Equal(("16/5", "500", 4600u), (Game.Label(Right + "material1_count"), Game.Label(Right + "material2_count"), MeVo.instance.gold));

                // The redrawn piece asks its success bonus, and the answer shows beside the rate.
                Assert.Equal("14.7 000001f5", server.Next());
                MemoryStream body = new MemoryStream();
                proto_util.writeUInt(body, 501);
                proto_util.writeUInt(body, 5);
                WorldTests.Receive(14, 7, body);
                // The 5 in the 14.7 answer shows as the "+ 5%" beside the sword's 72% rate.
                Assert.Equal("Success 72% + 5%", Game.Label(Right + "tip"));
            }
        }

        [Fact]
        public void EnhanceIsRefusedWhenGoldIsShortAndARefusedReplyShowsItsErrorAndChangesNothing()
        {
            using (TestServer server = new TestServer())
            {
                OpenForge();
                // 300 gold is too little for the enhance, so the click sends no request and opens
                // the guide to getting gold instead.
                MeVo.instance.gold = 300;
                Game.Do("click " + Right + "btn_cer");
                Assert.True(server.None());
                Assert.True(GoodsGuideToGetView.Instance.IsOpened);
                Assert.Equal("Gold", Game.Label("HighLayer/GoodsGuideToGetView/name"));

                MeVo.instance.gold = 5000;
                Game.Do("click " + Right + "btn_cer");
                Assert.Equal("14.1 000001f501", server.Next());
                // Code 2 is a refusal: the panel shows its message and keeps the +3 piece, and the
                // button stays enabled for another try.
                Reply(14, 1, 2, 501);
                Assert.Equal("Not enough gold.", Game.Label("TopLayer/Message"));
                Assert.Equal("[03cc04]Bronze Sword[-] [FED600]+3[-]", Game.Label(Right + "levelAndName"));
                Assert.True(Commands.Find(Right + "btn_cer").GetComponent<Button>().isEnabled);
            }
        }

        [Fact]
        public void APieceAtItsTopLevelIsUpgradedAndALackingMaterialOpensItsGuideInstead()
        {
            using (TestServer server = new TestServer())
            {
                OpenForge();
                Game.Do("click MiddleLayer/Alchemy/EquipmentIntensify/EquipList/grid/5");
                Assert.True(Game.Active(Right + "btn_upgrade"));
                // The stack 605 holds 1 of the 2 upgrade materials needed, so the upgrade click
                // opens the material's guide and sends nothing.
                Assert.Equal(("1/2", "HP 600 + 100"), (Game.Label(Right + "material1_count"), Game.Label(Right + "propValue")));
                Game.Do("click " + Right + "btn_upgrade");
                Assert.True(server.None());
                Assert.Equal("Refining Ore", Game.Label("HighLayer/GoodsGuideToGetView/name"));

                // Raising stack 605 to 2 meets the need, so the second click on the upgrade button
                // sends 14.2.
                Goods(5, 1, Stack(605, 100004, 2));
                Game.Do("click MiddleLayer/Alchemy/EquipmentIntensify/EquipList/grid/5");
                Game.Do("click " + Right + "btn_upgrade");
                Assert.Equal("14.2 000001f6", server.Next());
                // The upgraded piece comes back as goods 20101 at enhance level 0 and keeps its
                // rune. Its white colour code matches colour 1.
                Goods(3, 3, Piece(502, 20101, 1, 0, 130002));
                Reply(14, 2, 0, 502);
                Assert.Equal("[FFFFFF]Iron Armour[-] [FED600]+0[-]", Game.Label(Right + "levelAndName"));
            }
        }

        [Fact]
        public void ARuneOfTheBagIsSetIntoTheChosenPieceAndASecondOfItsKindIsRefused()
        {
            using (TestServer server = new TestServer())
            {
                // Set before the forge opens. Dispose puts the level back to 12.
                MeVo.instance.Level = 30;
                OpenForge();
                Game.Do("click MiddleLayer/Alchemy/function/chb_menu_Fuwen");
                // Switching tabs needs frames to run before the rune panel's labels are filled.
                PlayerLoop.Run(0.2f);
                Assert.Equal("[03cc04]Free[-]", Game.Label(Rune + "five/1/attrs"));
                Game.Do("click " + Rune + "down/scrollView/Grid/602");
                Game.Do("click " + Rune + "tips/btn_2");
                Assert.Equal("14.21 000001f50000025a", server.Next());
                Goods(5, 1, Stack(602, 130001, 2));
                Goods(3, 3, Piece(501, 20000, 2, 3, 130001));
                // The rune result 14.21 carries only a code byte, 0 here. The bag and piece
                // replies before it give the counts the redraw reads.
                WorldTests.Receive(14, 21, new MemoryStream(new byte[] { 0 }));
                Assert.Equal("130001", Commands.Find(Rune + "five/1/icon").GetComponent<UISprite>().spriteName);
                Assert.Equal(("Runes Lv 1", "Rune levels: 1"), (Game.Label(Rune + "equipList/501/desc1"), Game.Label(Rune + "lv/txtLv")));
                Assert.False(Game.Active(Rune + "tips"));

                // The bag still holds a 130001 rune, but the sword already carries one of that
                // kind, so the set button sends nothing and shows a message.
                Game.Do("click " + Rune + "down/scrollView/Grid/602");
                Game.Do("click " + Rune + "tips/btn_2");
                Assert.True(server.None());
                Assert.Equal("A rune of this kind is set in already.", Game.Label("TopLayer/Message"));

                // Choosing the set rune after that bag rune makes the button take it out.
                Game.Do("click " + Rune + "five/1");
                Game.Do("click " + Rune + "tips/btn_2");
                Assert.Equal("14.22 000001f50001fbd1", server.Next());
            }
        }

        [Fact]
        public void MergedRunesShowInThePanelOnceTheMergesAnswerFollowsTheBag()
        {
            using (TestServer server = new TestServer())
            {
                MeVo.instance.Level = 30;
                OpenForge();
                // A stack of 2 Fury Runes (130003) is the merge input. Merging sends 5.3 for it.
                Goods(5, 1, Stack(603, 130003, 2));
                Game.Do("click MiddleLayer/Alchemy/function/chb_menu_Fuwen");
                PlayerLoop.Run(0.2f);
                Game.Do("click " + Rune + "down/scrollView/Grid/603");
                Game.Do("click " + Rune + "tips/btn_1");
                Assert.Equal("5.3 0001fbdd00000001", server.Next());
                // The merge answer removes stack 603 (count 0) and adds stack 607 of the merged
                // rune. The 5.3 reply with code 0 then refreshes the grid.
                Goods(5, 1, Stack(603, 130003, 0), Stack(607, 130013, 1));
                WorldTests.Receive(5, 3, new MemoryStream(new byte[] { 0 }));
                Assert.True(Game.Active(Rune + "down/scrollView/Grid/607"));
                Assert.False(Game.Active(Rune + "down/scrollView/Grid/603"));
            }
        }

        /// <summary>
        /// Checks RuneMode's rules directly, without screens or a TestServer.
        /// </summary>
        [Fact]
        public void TheRuneRulesFreeHolesBonusTiersAndUpgrades()
        {
            Goods(3, 3, Piece(501, 20000, 2, 3));
            Goods(5, 1, Stack(602, 130001, 2), Stack(603, 130003, 1), Stack(607, 130002, 1));
            RuneMode runes = Singleton<RuneMode>.Instance;
            PGoods sword = Singleton<RoleMode>.Instance.getEquipById(501);
            List<PGoods> bagRunes = Singleton<GoodsMode>.Instance.GetPGoodsByType(GoodsMode.GoodsType.Rune);

            // The sword takes kinds 1 and 3: the Vitality Rune (kind 2) has no hole in it.
            Assert.Equal(new List<byte> { 0, 2 }, runes.getEquipCanInlayHoleList(sword, bagRunes));
            Goods(3, 3, Piece(501, 20000, 2, 3, 130001));
            Assert.Equal(new List<byte> { 2 }, runes.getEquipCanInlayHoleList(Singleton<RoleMode>.Instance.getEquipById(501), bagRunes));

            // The bonus ratio at counts 9, 23 and 60 is 0, 0.1 and 0.25, so each of the three
            // calls falls in a different tier.
            Assert.Equal((0f, 0.1f, 0.25f), (runes.getRuneAttrAddRatio(9), runes.getRuneAttrAddRatio(23), runes.getRuneAttrAddRatio(60)));

            // Two Attack Runes and 100 gold make the next one; one Fury Rune is too few.
            Assert.True(runes.checkRuneCanUp(130001));
            // Stack 603 holds a single Fury Rune, one short of the two an upgrade needs.
            Assert.False(runes.checkRuneCanUp(130003));
            MeVo.instance.gold = 99;
            Assert.False(runes.checkRuneCanUp(130001));
            // Gold is restored so that the last check fails only because the stack of 130001 is
            // down to 1.
            MeVo.instance.gold = 5000;
            Goods(5, 1, Stack(602, 130001, 1));
            Assert.False(runes.checkRuneCanUp(130001));
        }

        [Fact]
        public void TheForgesRedDotFollowsTheCrystalsAndTheGoldOfTheFortuneReply()
        {
            Goods(3, 3, Piece(501, 20000, 2, 3), Piece(502, 20100, 1, 10));
            Goods(5, 1, Stack(601, 100001, 4));
            AlchemyMode forge = Singleton<AlchemyMode>.Instance;
            // With 4 crystals and 5000 gold, the sword at +3 can be enhanced, as the "20/4" count
            // in the enhance test shows, so the red dot is on.
            Assert.True(forge.ShowTips);

            List<int> codes = new List<int>();
            DataUpateHandler listen = (sender, code) => codes.Add(code);
            Singleton<RoleMode>.Instance.dataUpdated += listen;
            Fortune(399);
            Singleton<RoleMode>.Instance.dataUpdated -= listen;
            Assert.Equal(399u, MeVo.instance.gold);
            // The fortune reply raises only UPDATE_FORTUNE on RoleMode. With 399 gold the enhance
            // can't be paid for, and the red dot goes off.
            Assert.Equal(new List<int> { Singleton<RoleMode>.Instance.UPDATE_FORTUNE }, codes);
            Assert.False(forge.ShowTips);

            // Enough gold again, then one crystal short of the sword's next level.
            Fortune(5000);
            Assert.True(forge.ShowTips);
            // 3 crystals are one fewer than the 4 the sword needs at +3, so the red dot goes off
            // even with 5000 gold.
            Goods(5, 1, Stack(601, 100001, 3));
            Assert.False(forge.ShowTips);
        }

        /// <summary>The wing info (51.2): the level, one owned wing at awaken level 0, the growth of hp, att and def.</summary>
        private static void Wing(ushort level, uint wingId, params uint[] growth)
        {
            // The body is the wing level as a ushort, one owned wing as a key-value pair with its
            // value left unset, the growth list and a closing short of 0, received as 51.2.
            MemoryStream body = new MemoryStream();
            proto_util.writeUShort(body, level);
            PKeyValue.writeLoop(body, new List<PKeyValue> { new PKeyValue { key = wingId } });
            proto_util.writeLoopUInt(body, new List<uint>(growth));
            proto_util.writeShort(body, 0);
            WorldTests.Receive(51, 2, body);
        }

        [Fact]
        public void TheWingScreenShowsTheGrowthOfTheWingReplyAndATenthLevelOpensTheUpAlert()
        {
            using (TestServer server = new TestServer())
            {
                const string View = "MiddleLayer/WingView/";
                // The wing info reaches WingMode before the screen opens. Opening the screen still
                // asks for it again with 51.2.
                Wing(9, 50001, 600, 60, 30);
                MainView.Instance.OpenView();
                Game.Do("click NoneLayer/MainView/WingView");
                Assert.Equal("51.2", server.Next());
                Assert.Equal(("[03cc04]Feather Wing[-]", "Lv 9"), (Game.Label(View + "info/name"), Game.Label(View + "info/level")));
                // A second 51.2 reply redraws the growth rows: HP 700 of 900 and Defence 35 of 45.
                Wing(9, 50001, 700, 70, 35);
                Assert.Equal(("HP 700/900", "Defence 35/45"), (Game.Label(View + "advanced/grow/1"), Game.Label(View + "advanced/grow/4")));

                Game.Do("click " + View + "advanced/btn_up");
                Assert.Equal("51.4", server.Next());
                // The 51.2 reply that reaches level 10 arrives before the 51.4 result. The alert
                // then shows the old and new wing names and the old level 9.
                Wing(10, 50002, 0, 0, 0);
                WorldTests.Receive(51, 4, new MemoryStream(new byte[] { 0 }));
                Assert.True(WingUpAlert.Instance.IsOpened);
                Assert.Equal(("[03cc04]Feather Wing[-]", "[1094df]Cloud Wing[-]", "Lv 9"), (Game.Label(View + "WingUpAlert/info/name/label1"),
                    Game.Label(View + "WingUpAlert/info/name/label2"), Game.Label(View + "WingUpAlert/info/lv/label1")));
                WingUpAlert.Instance.CloseView();

                // A level that is no tenth only says so on the panel; a refusal shows its error.
                Game.Do("click " + View + "advanced/btn_up");
                // Level 11 is not a multiple of ten, so the result only writes the level change on
                // the panel and opens no alert.
                Wing(11, 50002, 0, 0, 0);
                WorldTests.Receive(51, 4, new MemoryStream(new byte[] { 0 }));
                Assert.False(WingUpAlert.Instance.IsOpened);
                Assert.Equal("Level 10 to 11!", Game.Label(View + "advanced/lvUp"));
                // Code 4 in the 51.4 reply is a refusal, shown as a message.
                WorldTests.Receive(51, 4, new MemoryStream(new byte[] { 4 }));
                Assert.Equal("Your level is too low.", Game.Label("TopLayer/Message"));
            }
            // Dispose leaves the wing model alone, so its info is cleared here so that later tests
            // start without a wing.
            Singleton<WingMode>.Instance.updateWingInfo(null);
        }

        [Fact]
        public void TheStarterWingIsClaimedFromTheDayAfterTheFirstAndOnTheFirstItsButtonLeadsToTheTopUp()
        {
            using (TestServer server = new TestServer())
            {
                // The wing info is cleared before the view opens, and the button reads "Get it"
                // for a role logged in past its first day.
                Singleton<WingMode>.Instance.updateWingInfo(null);
                WingGetView.Instance.OpenView();
                Assert.Equal("Get it", Game.Label("MiddleLayer/WingGetView/btn_equip/Label"));
                Game.Do("click MiddleLayer/WingGetView/btn_equip");
                Assert.Equal("51.1", server.Next());
                // The 51.1 answer with an empty body closes the view and shows the success
                // message.
                WorldTests.Receive(51, 1, new MemoryStream());
                Assert.False(WingGetView.Instance.IsOpened);
                Assert.Equal("You got the wing!", Game.Label("TopLayer/Message"));
            }

            // Logged in on the day the role was made.
            WorldTests.LogIn(0, ServerTime.Instance.Timestamp);
            using (TestServer server = new TestServer())
            {
                WingGetView.Instance.OpenView();
                Game.Do("click MiddleLayer/WingGetView/btn_equip");
                Assert.True(server.None());
                Game.Do("click HighLayer/ConfirmView/btn_ok");
                Assert.False(WingGetView.Instance.IsOpened);
                Assert.True(MallMainView.Instance.IsOpened);
            }
        }

        [Fact]
        public void TheSellCountStaysBetweenOneAndTheStackAndTheSaleSendsTheChosenCount()
        {
            using (TestServer server = new TestServer())
            {
                Goods(5, 1, Stack(603, 130003, 2));
                MainView.Instance.OpenView();
                Game.Do("click NoneLayer/MainView/GoodsView");
                Game.Do("click MiddleLayer/GoodsView/btn_sell");
                Assert.Equal("Choose the goods to sell.", Game.Label("TopLayer/Message"));
                Assert.False(GoodsSellView.Instance.IsOpened);

                // Cell 1 of the bag grid is chosen first, because selling with nothing chosen is
                // refused with a message.
                Game.Do("click MiddleLayer/GoodsView/grid/1");
                Game.Do("click MiddleLayer/GoodsView/btn_sell");
                const string Sell = "MiddleLayer/GoodsSellView/";
                Game.Do("click " + Sell + "btn_subtract");
                // Subtracting at a count of 1 keeps it at 1, and 1 rune sells for 60.
                Assert.Equal(("1/2", "60"), (Game.Label(Sell + "sell_count/Label"), Game.Label(Sell + "background/lblSellTotal")));
                for (int i = 0; i < 3; i++)
                {
                    Game.Do("click " + Sell + "btn_add");
                }
                // Three adds stop at the stack's 2, and the total doubles to 120.
                Assert.Equal(("2/2", "120"), (Game.Label(Sell + "sell_count/Label"), Game.Label(Sell + "background/lblSellTotal")));

                Game.Do("click " + Sell + "btn_sell");
                // The sale sends 5.5 with the chosen count of 2 and closes the sell view at once.
                Assert.Equal("5.5 0000025b0002", server.Next());
                Assert.False(GoodsSellView.Instance.IsOpened);
                Goods(5, 1, Stack(603, 130003, 0));
                WorldTests.Receive(5, 5, new MemoryStream(new byte[] { 0 }));
                // One second of frames lets the waiting view that the sale shows close after the
                // reply, before its state is checked.
                PlayerLoop.Run(1f);
                Assert.False(WaitingView.Instance.IsOpened);
                Assert.False(Game.Active("MiddleLayer/GoodsView/grid/1"));
                Assert.Null(GoodsView.Instance.currentGoods);

                // Code 1 in the 5.5 reply is a failure, shown as a message.
                WorldTests.Receive(5, 5, new MemoryStream(new byte[] { 1 }));
                Assert.Equal("The request failed.", Game.Label("TopLayer/Message"));
            }
        }
    }
}
