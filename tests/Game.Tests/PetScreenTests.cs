/*
 * Drives the pet screens through their real views and modes. Server pushes and replies are written
 * with the helpers (Pets, LineUp, Bag, Slots, Reply) and delivered through WorldTests.Receive.
 * Requests are read back from a TestServer as raw bodies and compared byte for byte. The pets, the
 * bag, the TianGong slots and the line-ups live in shared singletons, so every test logs in itself
 * and puts back what it changed in finally, mostly through Clear. It also resets the player's
 * level to 12 or logs in again without a guild where it changed them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.game;
using com.game.module.test;
using com.game.module.tiangong;
using com.game.module.tiangong.view;
using com.game.vo;
using Com.Game.Module.Role;
using Com.Game.Module.Trump;
using PCustomDataType;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The pets' screens: the line-up, the pet list and info, up-star, feeding exp, the TianGong
    /// slots and the rented pets, through their real classes, with the requests they send read on
    /// the server's side of the connection.
    /// </summary>
    public class PetScreenTests
    {
        /// <summary>
        /// The line-up view's pet panel. The tab buttons sit beside it, so tests reach them by
        /// replacing "xianchong/" with "function/btn_menu_N".
        /// </summary>
        private const string CHOICE = "MiddleLayer/TrumpChoice/xianchong/";

        public PetScreenTests()
        {
            Game.Start();
        }

        /// <summary>
        /// Quality 1 and star 1 are the lowest values the equipment and up-star checks are tested
        /// from. Talent skill 2001 is fixed for every pet.
        /// </summary>
        private static PTrump Pet(uint id, uint trumpId, ushort level = 5)
        {
            return new PTrump { id = id, trumpId = trumpId, level = level, quality = 1, star = 1, talentSkill = 2001 };
        }

        /// <summary>The pet list push (38.1).</summary>
        private static void Pets(params PTrump[] pets)
        {
            // The push replaces the whole pet list, so Pets() with nothing empties it.
            MemoryStream body = new MemoryStream();
            PTrump.writeLoop(body, new List<PTrump>(pets));
            WorldTests.Receive(38, 1, body);
        }

        /// <summary>The saved line-up of a kind (38.14): the pets by unique id, the player's own.</summary>
        private static void LineUp(TrumpChoiceType type, params uint[] ids)
        {
            MemoryStream body = new MemoryStream();
            // A leading zero byte, then the line-up's kind. The client files the list under that
            // kind, so line-ups of other kinds are untouched.
            proto_util.writeUByte(body, 0);
            proto_util.writeUByte(body, (byte)type);
            List<PActiveTrump> list = new List<PActiveTrump>();
            for (int i = 0; i < ids.Length; i++)
            {
                // Positions run from 1 in the order given, and every pet is marked as the player's
                // own.
                list.Add(new PActiveTrump { id = ids[i], pos = (byte)(i + 1), self = 1 });
            }
            PActiveTrump.writeLoop(body, list);
            // The two trailing lists are sent empty; only the active pets matter to these tests.
            PKeyValue.writeLoop(body, new List<PKeyValue>());
            PTrump.writeLoop(body, new List<PTrump>());
            WorldTests.Receive(38, 14, body);
        }

        /// <summary>
        /// Returns a body as bytes, so an expected request can be built with the same writer the
        /// client uses and compared with what the server received.
        /// </summary>
        private static byte[] Bytes(Action<MemoryStream> write)
        {
            MemoryStream body = new MemoryStream();
            write(body);
            return body.ToArray();
        }


        /// <summary>A reply the server sends, its body written by write.</summary>
        private static void Reply(byte frame, byte msg, Action<MemoryStream> write)
        {
            MemoryStream body = new MemoryStream();
            write(body);
            WorldTests.Receive(frame, msg, body);
        }

        /// <summary>The bag push (5.1): stacks of goods (instance id = goods id here).</summary>
        private static void Bag(params (uint goodsId, ushort count)[] goods)
        {
            List<PGoods> list = new List<PGoods>();
            foreach ((uint goodsId, ushort count) in goods)
            {
                // Using the goods id as the instance id keeps the bag's lookups simple. The pill
                // test below writes its own push because there the two differ.
                list.Add(new PGoods { id = goodsId, goodsId = goodsId, count = count });
            }
            Reply(5, 1, s => PGoods.writeLoop(s, list));
        }

        /// <summary>The TianGong slots (44.1): slot id, its level and the unique id of its pet.</summary>
        private static void Slots(params (byte id, ushort lvl, uint trumpId)[] slots)
        {
            List<PTianGong> list = new List<PTianGong>();
            foreach ((byte id, ushort lvl, uint trumpId) in slots)
            {
                // Every slot starts with 50 exp, which the pill test relies on when it checks that
                // a refused pill leaves exp at 50.
                list.Add(new PTianGong { id = id, lvl = lvl, exp = 50, trumpId = trumpId });
            }
            Reply(44, 1, s => PTianGong.writeLoop(s, list));
        }

        /// <summary>Puts back what the pets' tests change: the views, pets, bag and slots.</summary>
        private static void Clear()
        {
            // Closing all views first means no view is left reacting to the empty pushes that
            // follow.
            ViewManager.CloseAllView();
            TrumpView.Instance.CloseView();
            Pets();
            // The bag is cleared on the mode directly rather than by an empty push.
            Singleton<GoodsMode>.Instance.goodsList.Clear();
            Slots();
            TianGongMode.Instance.selectTianGongVO = null;
        }

        /// <summary>
        /// Pet 501 of kind 123 with skill 1 at level 2 and item 150001 worn in equipment slot 1,
        /// which the info and equipment tests rely on.
        /// </summary>
        private static PTrump Fox()
        {
            PTrump fox = Pet(501, 123);
            fox.skills.Add(new PPetSkill { id = 1, lvl = 2 });
            fox.embedItems.Add(new PKeyValue { key = 1, val = 150001 });
            return fox;
        }

        [Fact]
        public void TheDuelLineUpIsSavedForItsKindAndTheDuelListIsSent()
        {
            WorldTests.LogIn();
            bool started = false;
            try
            {
                using (TestServer server = new TestServer())
                {
                    // The fox (123) is a companion, the sword (201) an artifact.
                    Pets(Pet(501, 123), Pet(601, 201));
                    // The cave line-up holds 501 before the duel one is saved, so the end of the
                    // test can show that saving the duel line-up left it alone.
                    LineUp(TrumpChoiceType.OnCopyCave, 501);
                    Singleton<TrumpChoiceControl>.Instance.OpenTurmpChoiceView(TrumpChoiceType.OnPvpDuel, () => started = true);
                    // Opening the view asks for the saved line-up of the duel kind, whose body is
                    // the kind as one byte.
                    Assert.Equal(new byte[] { 16 }, server.Next(38, 14));
                    LineUp(TrumpChoiceType.OnPvpDuel, 501);
                    Game.Do("click " + CHOICE.Replace("xianchong/", "function/btn_menu_1"));
                    // The view was opened with a callback, so the fight button reads "OK".
                    Assert.Equal("OK", Game.Label(CHOICE + "xinxi/btn_fight/Label"));
                    Game.Do("click " + CHOICE + "xinxi/fabao/ScrolView/grid/601");
                    Game.Do("click " + CHOICE + "xinxi/btn_fight");

                    List<PActiveTrump> sent = new List<PActiveTrump>
                    {
                        new PActiveTrump { id = 501, pos = 1, self = 1 }, new PActiveTrump { id = 601, pos = 2, self = 1 }
                    };
                    // The fight button sends 36.3 with the saved fox at position 1 and the chosen
                    // sword after it at position 2.
                    Assert.Equal(Bytes(s => PActiveTrump.writeLoop(s, sent)), server.Next(36, 3));
                    Assert.True(started);
                    Assert.False(TrumpChoiceView.Instance.IsOpened);
                    // The cave kind still has only its one pet.
                    Assert.Single(TrumpChoiceMode.Instance.getChoiceData((byte)TrumpChoiceType.OnCopyCave).activeList);
                }
            }
            finally
            {
                TrumpChoiceView.Instance.CloseView();
                LineUp(TrumpChoiceType.OnCopyCave);
                LineUp(TrumpChoiceType.OnPvpDuel);
                Pets();
            }
        }

        [Fact]
        public void AGuildMembersLineUpHasTheRentTabWhichListsTheGuildsPets()
        {
            // A guild id is needed for the rent tab. The finally logs in again without one, so the
            // next test has no guild.
            WorldTests.LogIn(guildId: 7);
            try
            {
                using (TestServer server = new TestServer())
                {
                    Pets(Pet(501, 123));
                    Singleton<TrumpChoiceControl>.Instance.OpenTurmpChoiceView(TrumpChoiceType.OnFiveRefine, null);
                    // The five-refine kind sends its own kind byte when the view opens.
                    Assert.Equal(new byte[] { 13 }, server.Next(38, 14));
                    Game.Do("click " + CHOICE.Replace("xianchong/", "function/btn_menu_2"));
                    // The rent tab asks 38.15 with an empty body. The reply's pets are listed by
                    // their unique id, 9002.
                    Assert.Empty(server.Next(38, 15));
                    Reply(38, 15, s => PTrump.writeLoop(s, new List<PTrump> { Pet(9002, 202, 12) }));
                    Assert.Equal("Lv.12", Game.Label(CHOICE + "xinxi/fabaorent/ScrolView/grid/9002/lv/lv"));
                }
            }
            finally
            {
                TrumpChoiceView.Instance.CloseView();
                // An empty 38.15 reply clears the rented pets the mode kept.
                Reply(38, 15, s => PTrump.writeLoop(s, new List<PTrump>()));
                Pets();
                WorldTests.LogIn();
            }
        }

        private const string INFO = "MiddleLayer/TrumpView/trumpinfo/info/";

        [Fact]
        public void ThePetsScreenListsThePetsAndAPetsInfoShowsItsStatsAndEquipment()
        {
            WorldTests.LogIn();
            try
            {
                Pets(Fox(), Pet(601, 201));
                Bag((150002, 1));
                Game.Do("click NoneLayer/MainView/TrumpView");
                // Names carry NGUI colour markup; white is the colour for quality 1. Row 1 is the
                // sword because pets are listed in push order.
                Assert.Equal("[FFFFFF]Jade Sword[-]", Game.Label("MiddleLayer/TrumpView/trumplist/grid/1/name"));
                Game.Do("click MiddleLayer/TrumpView/trumplist/grid/0");
                // Attack 40 of skill 1 at level 2; the worn charm, the ring in the bag, the rest lacking.
                Assert.Equal(("40", "Lv.5"), (Game.Label(INFO + "fightvalue"), Game.Label(INFO + "level")));
                // The worn item's icon is named after its goods id.
                Assert.Equal("150001", Commands.Find(INFO + "equips/1/icon").GetComponent<UISprite>().spriteName);
                Assert.Equal(("Can equip", "Missing"), (Game.Label(INFO + "equips/2/label"), Game.Label(INFO + "equips/3/label")));
                // Slot 2 can be filled from the bag, so the button offers to equip all rather than
                // to upgrade.
                Assert.Equal("Equip all", Game.Label(INFO + "function/upgrade/Label"));
            }
            finally
            {
                Clear();
            }
        }

        [Fact]
        public void UpStarSendsItsRequestAndTheReplyShowsThePetWithItsNewStar()
        {
            WorldTests.LogIn();
            try
            {
                using (TestServer server = new TestServer())
                {
                    Pets(Fox());
                    Bag((120123, 20));
                    Game.Do("click NoneLayer/MainView/TrumpView");
                    Game.Do("click MiddleLayer/TrumpView/trumplist/grid/0");
                    Game.Do("click " + INFO + "function/evolve");
                    // Up-star sends 38.3: a zero byte, then the pet's unique id 501 as a
                    // big-endian uint (1 × 256 + 245).
                    Assert.Equal(new byte[] { 0, 0, 0, 1, 245 }, server.Next(38, 3));
                    PTrump after = Fox();
                    after.star = 2;
                    // A zero result byte, then the pet as it now is. The mode replaces its stored
                    // copy, so the star seen on the screen comes from the reply.
                    Reply(38, 3, b => { proto_util.writeUByte(b, 0); after.write(b); });
                    Assert.True(TrumpUpView.Instance.IsOpened);
                    Assert.Equal(2, TrumpMode.Instance.GetTrumpById(501).pTrump.star);
                    Assert.True(Game.Active(INFO + "stars/2"));
                    // The reply also closes the waiting view opened while the request was out.
                    Assert.False(Com.Game.Module.Waiting.WaitingView.Instance.IsOpened);
                }
            }
            finally
            {
                Clear();
            }
        }

        [Fact]
        public void FeedingExpSendsOnClosingOneRequestPerPetAndItemWithItsCountAndStopsAtThePlayersLevel()
        {
            WorldTests.LogIn();
            const string EXP = "HighLayer/TrumpExp/window/";
            try
            {
                using (TestServer server = new TestServer())
                {
                    // Pet 503 is at the player's level 12, 10 exp short of its top.
                    PTrump top = Pet(503, 124, 12);
                    top.exp = 1190;
                    Pets(Fox(), Pet(502, 124), top);
                    // Two of the first exp item and one of the second, so each kind runs out at a
                    // different click.
                    Bag((110001, 3), (110002, 1));
                    Game.Do("click NoneLayer/MainView/TrumpView");
                    Game.Do("click MiddleLayer/TrumpView/trumplist/grid/0");
                    Game.Do("click " + INFO + "btn_expItem");
                    // Grid rows follow push order: 0 is the fox 501, 1 is pet 502, 2 is pet 503.
                    // The half-second runs let each click count on its own before the next.
                    Game.Do("click " + EXP + "TrumpsScrollView/Grid/0");
                    PlayerLoop.Run(0.5f);
                    Game.Do("click " + EXP + "TrumpsScrollView/Grid/0");
                    PlayerLoop.Run(0.5f);
                    // Pet 503 is already at the player's level, so feeding it is refused and
                    // nothing is used.
                    Game.Do("click " + EXP + "TrumpsScrollView/Grid/2");
                    Assert.Equal("The pet may not pass your level.", Game.Label("TopLayer/Message"));
                    Game.Do("click " + EXP + "GoodsScrollView/Grid/1");
                    Game.Do("click " + EXP + "TrumpsScrollView/Grid/1");
                    PlayerLoop.Run(0.5f);
                    // The second item had one left, so the second click on 502 is refused and its
                    // count shows 0.
                    Game.Do("click " + EXP + "TrumpsScrollView/Grid/1");
                    Assert.Equal("No exp items of this kind left.", Game.Label("TopLayer/Message"));
                    // 3 − 2 = 1 of the first item is left, and 1 − 1 = 0 of the second.
                    Assert.Equal(("1", "0"), (Game.Label(EXP + "GoodsScrollView/Grid/0/num"), Game.Label(EXP + "GoodsScrollView/Grid/1/num")));
                    Game.Do("click " + EXP + "btn_close");
                    // Nothing is sent while feeding. Closing sends one 38.11 per pet and item with
                    // the total used: 2 of 110001 for 501, then 1 of 110002 for 502.
                    Assert.Equal(Bytes(b => Proto.Module_38.write_38_11(b, 1, 501, 110001, 2)), server.Next(38, 11));
                    Assert.Equal(Bytes(b => Proto.Module_38.write_38_11(b, 1, 502, 110002, 1)), server.Next(38, 11));
                }
            }
            finally
            {
                Clear();
            }
        }

        [Fact]
        public void AnEquipmentSlotsStateFollowsTheBagThePetsLevelAndQuality()
        {
            WorldTests.LogIn();
            try
            {
                PTrump fox = Fox();
                // Slot 1 holds the worn charm. Slot 2 has nothing in an empty bag.
                Assert.Equal((int)EquipState.WEARED, TrumpLogic.CheckEquip(fox, 1));
                Assert.Equal((int)EquipState.PICNOTENOUGH, TrumpLogic.CheckEquip(fox, 2));
                // The ring is in the bag; the band too, but it needs pet level 5 (the fox has 5) and the comb 10.
                Bag((150002, 1), (150003, 1), (150004, 1), (150101, 5));
                Assert.Equal((int)EquipState.PICFREEEQUIP, TrumpLogic.CheckEquip(fox, 2));
                Assert.Equal((int)EquipState.PICFREEEQUIP, TrumpLogic.CheckEquip(fox, 3));
                Assert.Equal((int)EquipState.TIME_LOCK, TrumpLogic.CheckEquip(fox, 4));
                // Five pieces make the charm of slot 1 for a pet that does not wear it.
                Assert.Equal((int)EquipState.WEAR_TEMP, TrumpLogic.CheckEquip(Pet(502, 124), 1));
                Assert.False(TrumpLogic.CanUpgrade(fox));
                fox.quality = 7;
                // Quality 7 locks slot 2 for good, whatever the bag holds.
                Assert.Equal((int)EquipState.FORVER_LOCK, TrumpLogic.CheckEquip(fox, 2));
                // A star needs the souls of the next star: 20 for the second.
                Assert.False(TrumpLogic.CanEvolve(fox));
                Bag((120123, 20));
                Assert.True(TrumpLogic.CanEvolve(fox));
            }
            finally
            {
                Clear();
            }
        }

        [Fact]
        public void TheBagsStrengthenChecksPutTheTopBeforeThePlayersLevel()
        {
            WorldTests.LogIn();
            GoodsMode bag = Singleton<GoodsMode>.Instance;
            try
            {
                // A Bronze Sword (top level 10) at levels 3, 10 and 8, the player at level 12, then 5.
                List<PGoods> swords = new List<PGoods>();
                // Instance ids 1, 2 and 3 are given to strengthen levels 3, 10 and 8, in that
                // order.
                foreach (byte stren in new byte[] { 3, 10, 8 })
                {
                    PGoods sword = new PGoods { id = (uint)swords.Count + 1, goodsId = 20000, count = 1 };
                    sword.equip.Add(new PEquip { stren = stren });
                    swords.Add(sword);
                }
                Reply(5, 1, b => PGoods.writeLoop(b, swords));
                // At player level 12 only sword 2, at the top of 10, gets 3. Sword 3 at 8 is under
                // both limits, and so is sword 1.
                Assert.Equal((0, 3, 0), (bag.IsStren(1), bag.IsStren(2), bag.IsStren(3)));
                Assert.Equal(4, bag.GetStrenCost(1).id);
                MeVo.instance.Level = 5;
                // At level 5, sword 3 at 8 is past the player's level and gets 2. Sword 2 still
                // gets 3: the top is checked before the level.
                Assert.Equal((0, 3, 2), (bag.IsStren(1), bag.IsStren(2), bag.IsStren(3)));
                // The count adds up the three stacks of one each.
                Assert.Equal(3, bag.getGoodsCountInBag(20000));
            }
            finally
            {
                // Restores level 12, the level the other tests assume for the player.
                MeVo.instance.Level = 12;
                Clear();
            }
        }

        private const string TG = "MiddleLayer/TianGongView/";
        private const string PICK = "MiddleLayer/TianGongSelectTrumpView/";

        [Fact]
        public void APetIsSetInATianGongSlotAndTakenOutWithTheirRequestsAndTheRepliesUpdateTheSlot()
        {
            WorldTests.LogIn();
            try
            {
                using (TestServer server = new TestServer())
                {
                    Pets(Pet(701, 301));
                    Game.Do("click NoneLayer/MainView/TianGongView");
                    // Opening the TianGong view asks for the slots with 44.1. The request is taken
                    // here so the later Next calls see only the set and take-out requests.
                    server.Next(44, 1);
                    Slots((1, 2, 0), (2, 1, 0));
                    Game.Do("click " + TG + "btn_select");
                    Game.Do("click " + PICK + "panel/grid/btn_fabao/item");
                    Game.Do("click " + PICK + "btn_ok");
                    // Setting a pet sends 44.2: the slot id 1, then the pet's unique id 701 as a
                    // uint (2 × 256 + 189).
                    Assert.Equal(new byte[] { 1, 0, 0, 2, 189 }, server.Next(44, 2));
                    // A zero result, then the slot as it now is. The picker closes, and the slot's
                    // icon is named after the pet's kind, 301.
                    Reply(44, 2, b => { proto_util.writeUByte(b, 0); new PTianGong { id = 1, lvl = 2, trumpId = 701 }.write(b); });
                    Assert.False(TianGongSelectTrumpView.Instance.IsOpened);
                    Assert.Equal("301", Commands.Find(TG + "grid/1/fabaoItem/icon").GetComponent<UISprite>().spriteName);

                    // The pet in the slot starts chosen; a tap lets it go, and OK takes it out.
                    Game.Do("click " + TG + "btn_select");
                    Game.Do("click " + PICK + "panel/grid/btn_fabao/item");
                    Game.Do("click " + PICK + "btn_ok");
                    // Taking out sends 44.3 with only the slot id.
                    Assert.Equal(new byte[] { 1 }, server.Next(44, 3));
                    Reply(44, 3, b => { proto_util.writeUByte(b, 0); new PTianGong { id = 1, lvl = 2 }.write(b); });
                    // The reply's slot has no pet, so the slot loses its pet object and its icon
                    // sprite is emptied.
                    Assert.Null(TianGongMode.Instance.tiangongList[0].trumpVO);
                    Assert.True(string.IsNullOrEmpty(Commands.Find(TG + "grid/1/fabaoItem/icon").GetComponent<UISprite>().spriteName));
                }
            }
            finally
            {
                Clear();
            }
        }

        [Fact]
        public void PillsFeedTheSlotAtOnceAndTheRequestCarriesTheCountButNotPastThePlayersLevel()
        {
            WorldTests.LogIn();
            const string UP = "MiddleLayer/TangongLevlUp/";
            try
            {
                using (TestServer server = new TestServer())
                {
                    // The bag's stack of pills has an id of its own (7), not the pill's goods id.
                    Reply(5, 1, b => PGoods.writeLoop(b, new List<PGoods> { new PGoods { id = 7, goodsId = 140001, count = 10 } }));
                    // Slot 1 at level 2 is under the player's level 12. Slot 2 at 12 is not, which
                    // the second half of the test uses.
                    Slots((1, 2, 0), (2, 12, 0));
                    Game.Do("click NoneLayer/MainView/TianGongView");
                    Game.Do("click " + TG + "btn_levelup");
                    // The pill's slot shows its count, and its button is on while pills are left.
                    Assert.Equal(("10", true), (Game.Label(UP + "panel/grid/GoodsItemView/btn_GoodsItem/num"),
                        Commands.Find(UP + "panel/grid/GoodsItemView/btn_use").GetComponent<Button>().enabled));
                    Game.Do("click " + UP + "panel/grid/GoodsItemView/btn_use");
                    // The request names the pill by goods id 140001, not by the stack id 7, with
                    // slot 1 and a count of 1.
                    Assert.Equal(Bytes(b => Proto.Module_44.write_44_4(b, 1, 140001, 1)), server.Next(44, 4));
                    // The slot's exp is raised at once, without waiting for a reply, and the pill
                    // count drops from 10 to 9.
                    Assert.Equal(("100/200", "9"), (Game.Label(UP + "bar_exp/lab_exp"), Game.Label(UP + "panel/grid/GoodsItemView/lab_num")));
                    Game.Do("click " + UP + "btn_close");

                    // Slot 2 is at the player's level: the pill is refused and nothing sent.
                    Game.Do("click " + TG + "grid/2/fabaoItem");
                    Game.Do("click " + TG + "btn_levelup");
                    Game.Do("click " + UP + "panel/grid/GoodsItemView/btn_use");
                    Assert.Equal("The slot may not pass your level.", Game.Label("TopLayer/Message"));
                    // Nothing was added: the slot keeps the 50 exp that Slots gave it.
                    Assert.Equal(50u, TianGongMode.Instance.GetTianGong(2).pvo.exp);
                }
            }
            finally
            {
                Clear();
            }
        }

        [Fact]
        public void TheSuitsListPutsTheMostCompleteFirstAndTotalsThePowerOfTheActiveOnes()
        {
            WorldTests.LogIn();
            try
            {
                Pets(Pet(701, 301));
                Slots((1, 2, 701));
                Game.Do("click NoneLayer/MainView/TianGongView");
                Game.Do("click " + TG + "btn_suit");
                // The crane alone completes Lone Crane (200) and half of Heaven's Pair.
                Assert.Equal("Total fight: 200", Game.Label("MiddleLayer/TianGongSuitView/lab_power"));
                GameObject grid = Commands.Find("MiddleLayer/TianGongSuitView/suitPanel/grid");
                // Child 0 is the row template.
                Assert.Equal(("[1094df]Lone Crane[-]", "[03cc04]Active[-]"), Row(grid, 1));
                Assert.Equal(("[1094df]Heaven's Pair[-]", "[FF0000]Inactive[-]"), Row(grid, 2));
            }
            finally
            {
                Clear();
            }
        }

        private static (string, string) Row(GameObject grid, int index)
        {
            // Returns the row's name and state labels, which carry NGUI colour markup.
            GameObject row = grid.transform.GetChild(index).gameObject;
            return (row.FindInChild<UILabel>("lab_name").text, row.FindInChild<UILabel>("lab_active").text);
        }

        [Fact]
        public void ThePetPickerLeavesOutPetsInOtherSlotsRentedPetsAndTheDefenceLineUp()
        {
            WorldTests.LogIn();
            try
            {
                PTrump rented = Pet(702, 302);
                // Any non-zero rent time marks the pet as rented.
                rented.rentUnixtime = 1767225600;
                Pets(Pet(701, 301), rented, Pet(703, 302), Pet(704, 302), Pet(601, 201));
                LineUp(TrumpChoiceType.OnDef, 703);
                Slots((1, 2, 0), (2, 2, 701));
                Game.Do("click NoneLayer/MainView/TianGongView");
                Game.Do("click " + TG + "btn_select");
                GameObject grid = Commands.Find(PICK + "panel/grid");
                List<uint> shown = new List<uint>();
                // Only active tiles that hold a pet are counted, so the template and any hidden
                // tiles are skipped.
                foreach (GameObject tile in NGUITools.GetChildren(grid))
                {
                    TrumpContainer pet = tile.FindInChild<TrumpContainer>("item");
                    if (tile.activeSelf && pet != null)
                    {
                        shown.Add(pet.trumpVo.Id);
                    }
                }
                // 701 is in slot 2, 702 is rented and 703 is in the defence line-up. 601 is not
                // shown either, which leaves only 704.
                Assert.Equal(new List<uint> { 704 }, shown);
            }
            finally
            {
                // Clears the defence line-up, which Clear does not reset.
                LineUp(TrumpChoiceType.OnDef);
                Clear();
            }
        }

        [Fact]
        public void TheRentedPetsListShowsTheGuildsRentsFromTheReply()
        {
            WorldTests.LogIn();
            try
            {
                using (TestServer server = new TestServer())
                {
                    Game.Do("click NoneLayer/MainView/AllRentView");
                    // Opening the list asks 43.1 with no checks on its body. The reply's pets fill
                    // the list's single item row.
                    server.Next(43, 1);
                    PTrump wolf = Pet(9001, 124, 20);
                    wolf.rentUnixtime = 1767225600;
                    Reply(43, 1, b => PTrump.writeLoop(b, new List<PTrump> { wolf }));
                    // Name, level and rent time all come from the reply's pet. The time is shown
                    // as a date.
                    Assert.Equal(("[FFFFFF]Frost Wolf[-]", "Lv.20", "2026-01-01"), (Game.Label("MiddleLayer/AllRentView/ScrolView/grid/item/name"),
                        Game.Label("MiddleLayer/AllRentView/ScrolView/grid/item/lv"), Game.Label("MiddleLayer/AllRentView/ScrolView/grid/item/time")));
                }
            }
            finally
            {
                Com.Game.Module.Guild.AllRentView.Instance.CloseView();
                Clear();
            }
        }

        [Fact]
        public void TheLineUpWantsACompanionForArtifactsRefusesTwoOfAKindAndShowsItsSuits()
        {
            WorldTests.LogIn();
            try
            {
                using (TestServer server = new TestServer())
                {
                    Pets(Fox(), Pet(601, 201), Pet(603, 201));
                    Singleton<TrumpChoiceControl>.Instance.OpenTurmpChoiceView(TrumpChoiceType.OnPvpDuel, null);
                    // The duel line-up arrives empty, so the fight button has nothing saved to
                    // fall back on.
                    LineUp(TrumpChoiceType.OnPvpDuel);
                    Game.Do("click " + CHOICE.Replace("xianchong/", "function/btn_menu_1"));
                    Game.Do("click " + CHOICE + "xinxi/fabao/ScrolView/grid/601");
                    Game.Do("click " + CHOICE + "xinxi/btn_fight");
                    // An artifact without a companion is refused with a message, and the view
                    // stays open.
                    Assert.Equal("Choose a companion first.", Game.Label("TopLayer/Message"));
                    Assert.True(TrumpChoiceView.Instance.IsOpened);
                    Game.Do("click " + CHOICE + "xinxi/fabao/ScrolView/grid/603");
                    // Pet 603 is of the same kind, 201, as 601 already chosen, so it is refused.
                    Assert.Equal("A pet of this kind is already in the line-up.", Game.Label("TopLayer/Message"));
                    // The fox and the sword make the suit Fox and Sword (icon 5002).
                    Game.Do("click " + CHOICE + "xinxi/lingbao/ScrolView/grid/501");
                    Assert.Equal("5002", Commands.Find(CHOICE + "xinxi/taozhuang/1/icon").GetComponent<UISprite>().spriteName);
                    // The preview's power of 40 is the fox's, from its skill 1 at level 2.
                    Assert.Equal("40", Game.Label(CHOICE + "yulan/zhanli"));
                }
            }
            finally
            {
                TrumpChoiceView.Instance.CloseView();
                LineUp(TrumpChoiceType.OnPvpDuel);
                Clear();
            }
        }

        [Fact]
        public void TheBattleListMakesItsCompanionThePlayersFightingPetWithItsHp()
        {
            WorldTests.LogIn();
            try
            {
                // The fox with skill 3 at level 1 has 100 HP; the list's hp 30 is its HP now.
                PTrump fox = Fox();
                fox.skills.Add(new PPetSkill { id = 3, lvl = 1 });
                // The battle list 38.13: a zero byte, the pets, the fighting pet's current HP,
                // then one more uint.
                Reply(38, 13, b =>
                {
                    proto_util.writeUByte(b, 0);
                    PTrump.writeLoop(b, new List<PTrump> { Pet(601, 201), fox });
                    proto_util.writeUInt(b, 30);
                    proto_util.writeUInt(b, 1001);
                });
                // The companion becomes the active pet even though it comes second. Its current HP
                // is the reply's 30, while its full HP of 100 comes from its skills.
                Assert.Equal((501u, 30u, 100u), (MeVo.instance.ActiveTrump.Id, MeVo.instance.ActiveTrump.CurHp, MeVo.instance.ActiveTrump.Hp));
                Assert.Equal(2, TrumpChoiceMode.Instance.trumpList.Count);
                // An empty list takes the active pet away.
                Reply(38, 13, b => { proto_util.writeUByte(b, 0); PTrump.writeLoop(b, new List<PTrump>()); proto_util.writeUInt(b, 0); proto_util.writeUInt(b, 0); });
                Assert.Null(MeVo.instance.ActiveTrump);
            }
            finally
            {
                MeVo.instance.ActiveTrump = null;
                TrumpChoiceMode.Instance.trumpList.Clear();
            }
        }

        [Fact]
        public void AtLevelNineTheGuidePointsAtACompanionThenAnArtifactAndEndsWithTheLineUp()
        {
            WorldTests.LogIn();
            try
            {
                // Level 9 is the level at which the line-up guide runs.
                MeVo.instance.Level = 9;
                Pets(Fox(), Pet(601, 201));
                Singleton<TrumpChoiceControl>.Instance.OpenTurmpChoiceView(TrumpChoiceType.OnPvpDuel, () => { });
                Game.Do("click " + CHOICE.Replace("xianchong/", "function/btn_menu_1"));
                // The guide is checked after the empty duel line-up arrives.
                LineUp(TrumpChoiceType.OnPvpDuel);
                Assert.True(com.game.module.Guide.GuideModel.Instance.IsShowGuide);
                // The guide's target button is named after the pet's unique id: first the
                // companion, then after it is chosen the artifact.
                Assert.Equal("501", TrumpChoiceView.Instance.btnGuideFabao.name);
                Game.Do("click " + CHOICE + "xinxi/lingbao/ScrolView/grid/501");
                Assert.Equal("601", TrumpChoiceView.Instance.btnGuideFabao.name);
                // The guide's arrow is moved onto the current target.
                Assert.Equal(TrumpChoiceView.Instance.btnGuideFabao.transform.position, Commands.Find("TopLayer/GuideView/arrow").transform.position);
                Game.Do("click " + CHOICE + "xinxi/btn_fight");
                // Fighting ends the guide.
                Assert.False(com.game.module.Guide.GuideModel.Instance.IsShowGuide);
            }
            finally
            {
                MeVo.instance.Level = 12;
                // Closes the guide view, which neither Clear nor the level reset closes.
                com.game.module.Guide.GuideView.Instance.CloseView();
                TrumpChoiceView.Instance.CloseView();
                LineUp(TrumpChoiceType.OnPvpDuel);
                Clear();
            }
        }

        [Fact]
        public void APetIsShownInWorldChatOnceInFiveSeconds()
        {
            WorldTests.LogIn();
            try
            {
                using (TestServer server = new TestServer())
                {
                    Pets(Fox());
                    Game.Do("click NoneLayer/MainView/TrumpView");
                    Game.Do("click MiddleLayer/TrumpView/trumplist/grid/0");
                    Game.Do("click " + INFO + "btn_show");
                    // 38.21 carries the pet's unique id 501 as a uint and then the chat as a byte;
                    // a player without a guild sends 1.
                    Assert.Equal(new byte[] { 0, 0, 1, 245, 1 }, server.Next(38, 21));
                    Game.Do("click " + INFO + "btn_show");
                    Assert.Equal("Wait a moment before showing it again.", Game.Label("TopLayer/Message"));
                    // A second show within five seconds is refused. After 5.1 seconds it is sent
                    // again.
                    PlayerLoop.Run(5.1f);
                    Game.Do("click " + INFO + "btn_show");
                    Assert.Equal(new byte[] { 0, 0, 1, 245, 1 }, server.Next(38, 21));
                }
            }
            finally
            {
                Clear();
            }
        }

        [Fact]
        public void AGuildMemberIsAskedWhichChatToShowAPetInAndGuildSendsItToTheGuildChannel()
        {
            WorldTests.LogIn(guildId: 7);
            try
            {
                using (TestServer server = new TestServer())
                {
                    Pets(Fox());
                    Game.Do("click NoneLayer/MainView/TrumpView");
                    Game.Do("click MiddleLayer/TrumpView/trumplist/grid/0");
                    // Past the five seconds of another test's showing.
                    PlayerLoop.Run(5.1f);
                    Game.Do("click " + INFO + "btn_show");
                    Assert.Equal(("Show the pet in which chat?", "Guild"), (Game.Label("HighLayer/ConfirmView/tips"), Game.Label("HighLayer/ConfirmView/btn_cancel/label")));
                    // The dialog's cancel button is the Guild choice, and it sends chat byte 3.
                    Game.Do("click HighLayer/ConfirmView/btn_cancel");
                    Assert.Equal(new byte[] { 0, 0, 1, 245, 3 }, server.Next(38, 21));
                }
            }
            finally
            {
                Clear();
                // Runs out this test's wait too, so a later show is not refused. The login that
                // follows drops the guild.
                PlayerLoop.Run(5.1f);
                WorldTests.LogIn();
            }
        }
    }
}
