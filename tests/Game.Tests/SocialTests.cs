/*
 * Drives the rankings, friends, player card and chat screens end to end through the game's own
 * views and controls. Each test opens a screen, checks the request it sends through a TestServer,
 * and feeds hand-built replies into WorldTests.Receive. It then reads labels and active flags by
 * scene path. The helpers write each reply's fields in wire order with proto_util, so a helper's
 * write order must match the order the receiving control reads. The screens and modes are
 * singletons shared by every test, so each test closes what it opened and resets the lists and
 * flags it filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.game;
using com.game.module.SystemData;
using com.game.utils;
using com.game.module.test;
using Com.Game.Module.Chat;
using Com.Game.Module.Friend;
using Com.Game.Module.Role;
using Com.Game.Module.TopList;
using Com.Game.Module.Trump;
using com.game.sound;
using com.game.module.main;
using Com.Game.Module.Waiting;
using PCustomDataType;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rankings, friends, another player's card and chat: the requests their screens send, and the
    /// replies through their controls into the screens.
    /// </summary>
    public class SocialTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the game is started and the default
        /// player logged in again before each one. Tests that change the login, such as joining
        /// guild 7, rely on this and log in again afterwards.
        /// </summary>
        public SocialTests()
        {
            Game.Start();
            WorldTests.LogIn();
        }

        /// <summary>
        /// Collects what write puts into a fresh stream and returns the bytes. Callers wrap them in
        /// a new MemoryStream, which starts at position 0. The written stream itself is left at its
        /// end, so passing it on directly would give the reader nothing to read.
        /// </summary>
        private static byte[] Bytes(Action<MemoryStream> write)
        {
            MemoryStream stream = new MemoryStream();
            write(stream);
            return stream.ToArray();
        }

        /// <summary>
        /// Builds one ranking row with a single role, a single board value and any equipment. The
        /// shown fight value is 9000 plus the board value, so Ranked(77, "Alice", 1) gives 9001,
        /// which the player card test expects.
        /// </summary>
        internal static PRank Ranked(uint id, string name, uint value, params PGoods[] equips)
        {
            PRank rank = new PRank { guildName = "Dawn" };
            rank.role.Add(new PRankRole { roleId = id, name = name, job = 2, lvl = 30, fightpoint = 9000 + value, vip = 3 });
            rank.data.Add(value);
            rank.goodsList.AddRange(equips);
            return rank;
        }

        /// <summary>
        /// Feeds a 20.1 reply: the board type (the same number as the tab clicked), the page, the
        /// page count, the player's own place, then the rows. A place of 0 is what the boards show
        /// as "Not ranked".
        /// </summary>
        private static void RankPage(ushort type, byte page, byte pageSum, ushort pos, params PRank[] rows)
        {
            WorldTests.Receive(20, 1, new MemoryStream(Bytes(s =>
            {
                proto_util.writeUShort(s, type);
                proto_util.writeUByte(s, page);
                proto_util.writeUByte(s, pageSum);
                proto_util.writeUShort(s, pos);
                PRank.writeLoop(s, new List<PRank>(rows));
            })));
        }

        [Fact]
        public void TheGuildBoardSaysAGuildMemberWhoseGuildIsNotOnItIsNotRanked()
        {
            // Logs in as a member of guild 7; the finally block logs in again so later tests start
            // with no guild.
            WorldTests.LogIn(guildId: 7);
            try
            {
                TopListView.Instance.OpenView();
                // The role board's page has to arrive before the guild tab is clicked, so the view
                // is in the same state as after a real opening.
                RankPage(1, 1, 1, 0);
                Game.Do("click MiddleLayer/TopListView/tabs/3");
                // The page lists a row with id 7, but the player's own place is 0, and that place
                // alone drives the "self" label.
                RankPage(3, 1, 1, 0, Ranked(7, "Alice", 52000));
                Assert.Equal("Not ranked", Game.Label("MiddleLayer/TopListView/guild/right/self/numvalue"));
            }
            finally
            {
                TopListView.Instance.CloseView();
                WorldTests.LogIn();
            }
        }

        [Fact]
        public void TheRankingsAskEachBoardPageByPageAndShowItsRowsTheSelectedPlayerAndOwnPlace()
        {
            // Role is the role board's panel, and Rows is its list, whose items are named by index
            // as 0000, 0001 and so on, plus a "z" item for more.
            const string Role = "MiddleLayer/TopListView/role/";
            const string Rows = Role + "right/container/oncenter/";
            try
            {
                using (TestServer server = new TestServer())
                {
                    TopListView.Instance.OpenView();
                    // Opening the rankings asks at once for the first page of board 1, with no tab
                    // click.
                    Assert.Equal("20.1 000101", server.Next());
                    // The waiting overlay covers the screen from the request until its reply
                    // arrives.
                    Assert.True(WaitingView.Instance.IsOpened);
                    // This page is 1 of 2, with own place 5. Alice's value 40 shows in the zhanli
                    // column and the place 5 in the self label.
                    RankPage(1, 1, 2, 5, Ranked(7, "Alice", 40), Ranked(8, "Bob", 38));
                    Assert.False(WaitingView.Instance.IsOpened);
                    Assert.Equal(("Alice", "40", "Bob", "5"), (Game.Label(Rows + "0000/name"), Game.Label(Rows + "0000/zhanli"), Game.Label(Rows + "0001/name"), Game.Label(Role + "right/self/numvalue")));
                    // The first row is selected when the page arrives, so the left panel shows
                    // "Lv." with level 30 and the name, with no space between.
                    Assert.Equal("Lv.30Alice", Game.Label(Role + "left/name"));

                    // "More" asks for page 2, whose rows come after the first page's; then there is no more.
                    Game.Do("click " + Rows + "z");
                    // The "more" item asks for page 2 of the same board; the page number is the
                    // last part of the request.
                    Assert.Equal("20.1 000102", server.Next());
                    RankPage(1, 2, 2, 5, Ranked(9, "Cid", 35));
                    Assert.Equal("Cid", Game.Label(Rows + "0002/name"));
                    // Once page 2 of 2 has arrived, the "more" item hides because there is nothing
                    // left to ask for.
                    Assert.False(Game.Active(Rows + "z"));
                    // Clicking a row selects it, so the left panel moves from Alice to Bob.
                    Game.Do("click " + Rows + "0001");
                    Assert.Equal("Lv.30Bob", Game.Label(Role + "left/name"));

                    // The realm board names each realm; the guild board shows the guilds, and an empty one its placeholder.
                    Game.Do("click MiddleLayer/TopListView/tabs/4");
                    Assert.Equal("20.1 000401", server.Next());
                    // On the realm board the row's value 2 shows as a realm name ("Adept") instead
                    // of a number.
                    RankPage(4, 1, 1, 0, Ranked(7, "Alice", 2));
                    Assert.Equal(("Adept", "Not ranked"), (Game.Label(Rows + "0000/zhanli"), Game.Label(Role + "right/self/numvalue")));
                    Game.Do("click MiddleLayer/TopListView/tabs/3");
                    Assert.Equal("20.1 000301", server.Next());
                    // Switching to the guild tab leaves the role-ranking window closed.
                    Assert.False(RoleRankView.Instance.IsOpened);
                    // An empty page with no rows is what brings up the "none" placeholder.
                    RankPage(3, 1, 1, 0);
                    Assert.True(Game.Active("MiddleLayer/TopListView/none"));

                    // The pet board: a row's pet, and the selected one's stars and equipment by slot.
                    Game.Do("click MiddleLayer/TopListView/tabs/6");
                    Assert.Equal("20.1 000601", server.Next());
                    // A pet board row gets its value from the pet, not from the board value, so
                    // the data value is 0 here.
                    PRank pet = Ranked(7, "Alice", 0);
                    pet.trump.Add(new PTrump { id = 501, trumpId = 123, level = 7, star = 3, quality = 1, fightPoint = 777, talentSkill = 2001 });
                    pet.trump[0].embedItems.Add(new PKeyValue { key = 2, val = 110001 });
                    // Own place 1 on the pet board; the first row is selected, so its pet fills
                    // the left panel.
                    RankPage(6, 1, 1, 1, pet);
                    const string Pet = "MiddleLayer/TopListView/pet/";
                    Assert.Equal(("Lv.7", "777"), (Game.Label(Pet + "right/list/container/oncenter/0000/lv"), Game.Label(Pet + "right/list/container/oncenter/0000/zhanli")));
                    Assert.Contains("Flame Fox", Game.Label(Pet + "left/top/name"));
                    // Three stars light the first three star objects, so star 3 is active and star
                    // 4 is not.
                    Assert.True(Game.Active(Pet + "left/top/stars/3") && !Game.Active(Pet + "left/top/stars/4"));
                    // The embedded item with key 2 goes into equipment slot 2, so the slot index
                    // is the key itself.
                    Assert.Equal(110001u, Commands.Find(Pet + "left/zhuanbei/2").GetComponent<ItemContainer>().GoodsId);
                    // A filled slot hides its placeholder label, and an empty slot such as slot 1
                    // keeps it.
                    Assert.False(Game.Active(Pet + "left/zhuanbei/2/Label") || !Game.Active(Pet + "left/zhuanbei/1/Label"));
                }
            }
            finally
            {
                // The rankings and the waiting overlay are singletons, so they are closed even
                // when an assertion fails midway.
                TopListView.Instance.CloseView();
                WaitingView.Instance.CloseView();
            }
        }

        [Fact]
        public void TheOpeningEventListsEachBoardsRewardsByPlaceCountsDownAndLooksAtItsBoard()
        {
            const string View = "MiddleLayer/TopListActivitiesView/";
            // Records every code that RankMode raises through dataUpdated. The handler is kept in
            // a variable so the finally block can remove the same delegate.
            List<int> codes = new List<int>();
            DataUpateHandler listen = (sender, code) => codes.Add(code);
            RankMode.Instance.dataUpdated += listen;
            try
            {
                // A 20.2 reply carries the event's end as a server timestamp, here one hour ahead,
                // so the event is running.
                WorldTests.Receive(20, 2, new MemoryStream(Bytes(s => proto_util.writeUInt(s, (uint)ServerTime.Instance.Timestamp + 3600))));
                Assert.True(RankMode.Instance.IsShow);
                // That single reply raises exactly one update, with code 110.
                Assert.Equal(new List<int> { 110 }, codes);
                TopListActivitiesView.Instance.OpenView();
                Game.Do("wait 1.1");
                // The fight value event: places 1, 2-3 and 4-10, each with its goods.
                Assert.Equal(("Fight value ranking", "Place 1", "Place 2-3", "Place 4-10"), (Game.Label(View + "activities/title"),
                    Game.Label(View + "activities/items/grid/0/value"), Game.Label(View + "activities/items/grid/1/value"), Game.Label(View + "activities/items/grid/2/value")));
                // The first reward row's first item is goods 110001, and its count of 20 is read
                // through the container.
                ItemContainer reward = Commands.Find(View + "activities/items/grid/0/item1").GetComponent<ItemContainer>();
                Assert.Equal((110001u, 20u), (reward.GoodsId, reward.itemCount()));
                // With just under an hour left, the countdown starts "0d 0", whatever its finer
                // fields read.
                Assert.StartsWith("0d 0", Game.Label(View + "activities/time"));
                // Choosing the level event in the side list replaces the title and reward rows in
                // place.
                Game.Do("click " + View + "function/grid/20001");
                Assert.Equal(("Level ranking", "Place 2-10"), (Game.Label(View + "activities/title"), Game.Label(View + "activities/items/grid/1/value")));
                // The level event has only two reward places, so the third row, still present from
                // the fight value event, is hidden.
                Assert.False(Game.Active(View + "activities/items/grid/2"));

                // Once it has ended, "look" shows the level board as the event left it.
                WorldTests.Receive(20, 2, new MemoryStream(Bytes(s => proto_util.writeUInt(s, (uint)ServerTime.Instance.Timestamp - 1))));
                Game.Do("wait 0.1");
                Assert.Equal("The event has ended", Game.Label(View + "activities/time"));
                using (TestServer server = new TestServer())
                {
                    Game.Do("click " + View + "activities/look");
                    // "Look" asks for the first page of board 1, the same request that opening the
                    // rankings sends.
                    Assert.Equal("20.1 000101", server.Next());
                }
                Assert.False(TopListActivitiesView.Instance.IsOpened);
                // The rankings window is opened in its event mode, flagged by isKaifuData, and the
                // event window closes.
                Assert.True(TopListView.Instance.IsOpened && TopListView.Instance.isKaifuData);
            }
            finally
            {
                RankMode.Instance.dataUpdated -= listen;
                // Clears the event's end time so later tests do not see an event running.
                RankMode.Instance.SetActivityEndTime(0);
                TopListActivitiesView.Instance.CloseView();
                TopListView.Instance.CloseView();
                WaitingView.Instance.CloseView();
            }
        }

        /// <summary>
        /// Feeds a 12.msg reply as a count followed by each player's own write. The constraint lets
        /// PRelationInfo and PRelationNear rows, which the tests pass, go through the same loop.
        /// </summary>
        private static void Players<TP>(byte msg, params TP[] players) where TP : PRelationApply
        {
            WorldTests.Receive(12, msg, new MemoryStream(Bytes(s =>
            {
                // The count goes on the wire as a short, ahead of the rows.
                proto_util.writeShort(s, (short)players.Length);
                foreach (TP player in players)
                {
                    player.write(s);
                }
            })));
        }

        [Fact]
        public void TheFriendsWindowListsFriendsAndRequestsAndASearchIsSentOnlyWhenLongEnoughAndNotTooSoon()
        {
            const string View = "MiddleLayer/FriendView/";
            const string Near = View + "FirendRecommend/";
            try
            {
                using (TestServer server = new TestServer())
                {
                    FriendControl.Instance.OpenView(FriendViewType.MyFriend);
                    // Opening on the friends tab sends two requests, 12.1 and then 12.2, before
                    // any reply.
                    Assert.Equal(("12.1", "12.2"), (server.Next(), server.Next()));
                    Players(1, new PRelationInfo { roleId = 2001, name = "Alice", lvl = 30, fightpoint = 9000, vip = 2 });
                    // A pending request from Bob is what turns on ShowTips and the dot on the
                    // third tab.
                    Players(2, new PRelationApply { roleId = 2002, name = "Bob", lvl = 8 });
                    // Lets a tenth of a second run so the list items are built before their labels
                    // are read.
                    Game.Do("wait 0.1");
                    // Grid items are named by role id, so Alice's item is 2001.
                    Assert.Equal(("Alice", "Lv.30"), (Game.Label(View + "MyFirend/scrollView/grid/2001/name"), Game.Label(View + "MyFirend/scrollView/grid/2001/lv")));
                    Assert.True(FriendMode.Instance.ShowTips && Game.Active(View + "function/btn_menu_3/tips"));

                    // The recommend tab asks for the players nearby.
                    Game.Do("click " + View + "function/btn_menu_2");
                    // The recommend tab hides the friends tab's panel.
                    Assert.False(Game.Active(View + "MyFirend"));
                    Assert.Equal("12.3", server.Next());
                    Players(3, new PRelationNear { roleId = 2003, name = "Cid", lvl = 20 }, new PRelationNear { roleId = 2004, name = "Dee", lvl = 21 });
                    Assert.Equal(("Cid", "Dee"), (Game.Label(Near + "scrollView/grid/2003/name"), Game.Label(Near + "scrollView/grid/2004/name")));

                    // One letter is too short. A name is looked for; a find who is a friend shows as the friend.
                    Game.Do("type " + Near + "txt_found A");
                    Game.Do("click " + Near + "btn_search");
                    // A single character is refused on the client with a message. No request goes
                    // out, because the next request read is the search for "Alice".
                    Assert.Equal("Enter at least 2 characters", Game.Label("TopLayer/Message"));
                    Game.Do("type " + Near + "txt_found Alice");
                    Game.Do("click " + Near + "btn_search");
                    Assert.Equal("12.4 0005416c696365", server.Next());
                    Players(4, new PRelationNear { roleId = 2001, name = "Alice", lvl = 1 });
                    // The search reply gives Alice level 1, but she is a friend, so her row shows
                    // the friend data, level 30.
                    Assert.Equal("Lv.30", Game.Label(Near + "scrollView/grid/2001/lv"));
                    // Search results replace the nearby list, so Dee, who was listed before, is
                    // gone.
                    Assert.False(Game.Active(Near + "scrollView/grid/2004"));

                    // Another search within 3 s waits; an empty field shows the players nearby again.
                    Game.Do("click " + Near + "btn_search");
                    // The second search comes within 3 seconds of the first, so it only shows how
                    // long to wait and sends nothing.
                    Assert.StartsWith("You can search again in ", Game.Label("TopLayer/Message"));
                    // Clearing the field brings the nearby players back without a new request.
                    Game.Do("type " + Near + "txt_found ");
                    Assert.Equal("Cid", Game.Label(Near + "scrollView/grid/2003/name"));
                }
            }
            finally
            {
                FriendView.Instance.CloseView();
                // Empties the request list that Bob's request filled, which also keeps its tips
                // flag from carrying into later tests.
                FriendMode.Instance.SetApplyList(new List<PRelationApply>());
            }
        }

        [Fact]
        public void AnotherPlayersInfoIsAskedForByIdAndShowsTheReplyAndARefusalClosesIt()
        {
            const string View = "MiddleLayer/OtherInfoView/";
            using (TestServer server = new TestServer())
            {
                OtherInfoView.Instance.OpenView(77);
                // Opening the card for id 77 sends request 3.20 before any reply.
                Assert.Equal("3.20 0000004d", server.Next());
            }
            PGoods sword = new PGoods { id = 5, goodsId = 20000, count = 1 };
            sword.equip.Add(new PEquip { color = 2, stren = 3 });
            // A 3.20 reply is a result byte, 0 for success, then one ranking row. Ranked gives a
            // fight value of 9001, VIP 3 and guild "Dawn", which are the values the labels show.
            WorldTests.Receive(3, 20, new MemoryStream(Bytes(s => { proto_util.writeUByte(s, 0); Ranked(77, "Alice", 1, sword).write(s); })));
            Assert.Equal(("Lv.30 Alice", "9001", "VIP3", "Dawn"), (Game.Label(View + "name"), Game.Label(View + "fightPoint"), Game.Label(View + "vip"), Game.Label(View + "guild")));
            // The equipped sword's goods id 20000 lands in the card's first equipment slot.
            Assert.Equal(20000u, Commands.Find(View + "equip/1").GetComponent<ItemContainer>().GoodsId);

            // An unknown player: the server's code 1 is told and the window goes.
            WorldTests.Receive(3, 20, new MemoryStream(new byte[] { 1 }));
            Assert.False(OtherInfoView.Instance.IsOpened);
            Assert.Equal("The request failed.", Game.Label("TopLayer/Message"));
        }

        /// <summary>
        /// Feeds an 11.1 line: channel, sender id, name, then job 2, level 30, VIP 3 and fight
        /// value 9001, which are the card values later asserted, then the text. A ulong that holds
        /// the sender id only when a pet is shown comes next, then the pet id, 0 for a plain line.
        /// </summary>
        private static void ChatLine(byte chatType, uint senderId, string name, string content, uint trumpId = 0)
        {
            WorldTests.Receive(11, 1, new MemoryStream(Bytes(s =>
            {
                proto_util.writeUByte(s, chatType);
                proto_util.writeUInt(s, senderId);
                proto_util.writeString(s, name);
                proto_util.writeUByte(s, 2);
                proto_util.writeUShort(s, 30);
                proto_util.writeUByte(s, 3);
                proto_util.writeUInt(s, 9001);
                proto_util.writeString(s, content);
                proto_util.writeULong(s, trumpId == 0 ? 0 : senderId);
                proto_util.writeUInt(s, trumpId);
            })));
        }

        /// <summary>A voice line (11.2) of Alice (7) on the world channel, of count bytes.</summary>
        private static void VoiceLine(short count)
        {
            // The eight zero bytes between the name and the count fill the fields the voice reply
            // has there. The count then gives the length of the zero-filled audio that follows.
            WorldTests.Receive(11, 2, new MemoryStream(Bytes(s =>
            {
                proto_util.writeUByte(s, 1);
                proto_util.writeUInt(s, 7);
                proto_util.writeString(s, "Alice");
                s.Write(new byte[8]);
                proto_util.writeShort(s, count);
                s.Write(new byte[count]);
            })));
        }

        /// <summary>
        /// Root of the chat window's scene paths, shared by the chat tests and CloseChat.
        /// </summary>
        private const string Chat = "MiddleLayer/ChatView/";

        /// <summary>
        /// Closes the chat window and every window a chat line can open, then empties both
        /// received-line lists. ChatMode is a singleton, so without this the tests' row indexes 0
        /// and 1 would point at earlier tests' lines.
        /// </summary>
        private static void CloseChat()
        {
            ChatView.Instance.CloseView();
            SeeOtherInfoAlert.Instance.CloseView();
            OtherInfoView.Instance.CloseView();
            ChatMode.Instance.recMsgList.Clear();
            ChatMode.Instance.mainViewRecMsgList.Clear();
        }

        [Fact]
        public void ChatLinesReceivedShowAndALineTypedIsSentButNotAnEmptyOneNorAnAdvertisement()
        {
            try
            {
                // The line arrives before the window opens and still shows, because the window
                // lists the lines already held.
                ChatLine(1, 7, "Alice", "hello");
                Singleton<ChatControl>.Instance.OpenChatUI();
                Assert.Equal(("World", "[World] [url=roleName]Alice[/url]: hello"), (Game.Label(Chat + "channel"), Game.Label(Chat + "lines/grid/0/content")));
                // Id 10001 is the player's own, as the card test relies on; own lines are listed
                // like any other.
                ChatLine(1, 10001, "Hero", "hi");
                Assert.Equal("[World] [url=roleName]Hero[/url]: hi", Game.Label(Chat + "lines/grid/1/content"));
                using (TestServer server = new TestServer())
                {
                    // Sending with an empty field sends nothing; the only request read later is
                    // the "hi all" line.
                    Game.Do("click " + Chat + "btn_send");
                    // This text is flagged by ChatFilterUtil.isAdvertisement, as the filter test
                    // also checks, so it only brings up the message.
                    Game.Do("type " + Chat + "input QQ 1234567890 5555");
                    Game.Do("click " + Chat + "btn_send");
                    Assert.Equal("That looks like an advertisement: not sent", Game.Label("TopLayer/Message"));
                    Game.Do("type " + Chat + "input hi all");
                    Game.Do("click " + Chat + "btn_send");
                    Assert.Equal("11.1 01000000000006686920616c6c", server.Next());
                    // A sent line clears the input field.
                    Assert.Equal("", ChatView.Instance.gameObject.GetComponentInChildren<UIInput>().value);
                }
            }
            finally
            {
                CloseChat();
            }
        }

        [Fact]
        public void AnotherPlayersLineOpensHisCardWhoseChatButtonOpensAPrivateChatAndSeeInfoAsksForHim()
        {
            const string Card = "MiddleLayer/OtherInfoAlertView/window/";
            try
            {
                // The player's own line comes first, so grid item 0 is his and item 1 is Alice's
                // whisper.
                ChatLine(1, 10001, "Hero", "me");
                ChatLine(2, 7, "Alice", "psst");
                Singleton<ChatControl>.Instance.OpenChatUI();
                Game.Do("click " + Chat + "lines/grid/0/content");
                // Tapping one's own line opens no card.
                Assert.False(SeeOtherInfoAlert.Instance.IsOpened);
                Game.Do("click " + Chat + "lines/grid/1/content");
                // The card shows the level, fight value and VIP that ChatLine writes for every
                // line.
                Assert.Equal(("Alice", "30", "9001", "3"), (Game.Label(Card + "name"), Game.Label(Card + "head/lv"), Game.Label(Card + "zhanli/zhanliTxt"), Game.Label(Card + "btn_vip/Label")));
                using (TestServer server = new TestServer())
                {
                    Game.Do("click " + Card + "btn_chat");
                    Assert.False(SeeOtherInfoAlert.Instance.IsOpened);
                    // The card's chat button switches the window to a private channel with Alice,
                    // so the sent line goes on channel 2.
                    Assert.Equal("To Alice", Game.Label(Chat + "channel"));
                    Game.Do("type " + Chat + "input hey");
                    Game.Do("click " + Chat + "btn_send");
                    Assert.Equal("11.1 02000000070003686579", server.Next());

                    // The main screen's button opens the card of the last player who spoke; "see info" asks for him.
                    ChatView.Instance.CloseView();
                    // The main screen button opens the card of the last player who spoke, Alice,
                    // since her line came after the player's own.
                    Game.Do("click NoneLayer/MainView/SeeOtherInfoAlert");
                    Game.Do("click " + Card + "btn_seeInfo");
                    Assert.Equal("3.20 00000007", server.Next());
                    Assert.True(OtherInfoView.Instance.IsOpened);
                }
            }
            finally
            {
                CloseChat();
            }
        }

        [Fact]
        public void TheVoiceButtonSaysNothingWasRecordedWithoutAMicrophoneAndARecordedChunkGoesAsAVoiceMessage()
        {
            try
            {
                Singleton<ChatControl>.Instance.OpenChatUI();
                Button voice = Commands.Find(Chat + "btn_sound").GetComponent<Button>();
                // Pressing the voice button starts recording; one frame lets the recorder object
                // come up before it is looked up.
                voice.onPress(voice.gameObject, true);
                PlayerLoop.RunFrame(1f / 30);
                ChatSpeakSender speaker = Commands.Find("/ChatSpeakSender").GetComponent<ChatSpeakSender>();
                Assert.True(speaker.ShouldSend() && Game.Active(Chat + "soundBegin"));
                voice.onPress(voice.gameObject, false);
                Assert.Equal("Nothing was recorded: there is no microphone", Game.Label("TopLayer/Message"));
                // Releasing ends the recording, so both the send flag and the recording panel go
                // off.
                Assert.False(speaker.ShouldSend() || Game.Active(Chat + "soundBegin"));
                using (TestServer server = new TestServer())
                {
                    // Dragged up, a recording is dropped; one that lasts 10 s goes by itself.
                    voice.onPress(voice.gameObject, true);
                    // Dragging 60 units up while pressed switches the panel to the cancel prompt.
                    // The chunk then fed is dropped on release, since only the later chunk reaches
                    // the server.
                    voice.onDrag(voice.gameObject, new Vector2(0, 60));
                    Assert.Equal("Release to cancel", Game.Label(Chat + "soundBegin/label"));
                    speaker.USpeakOnSerializeAudio(new byte[] { 9 });
                    voice.onPress(voice.gameObject, false);
                    voice.onPress(voice.gameObject, true);
                    speaker.USpeakOnSerializeAudio(new byte[] { 1, 2, 3 });
                    // Running 10.1 seconds passes the 10 s limit, so the recording is sent without
                    // a release, carrying the chunk 1, 2, 3 and closing the panel.
                    PlayerLoop.Run(10.1f);
                    Assert.Equal("11.2 01000000000003010203", server.Next());
                    Assert.False(Game.Active(Chat + "soundBegin"));
                }
            }
            finally
            {
                CloseChat();
            }
        }

        [Fact]
        public void APetShownInChatIsALinkWhoseTapAsksForThePetAndOpensItsCardAsTheReplyGivesIt()
        {
            const string Card = "MiddleLayer/TrumpChatTipsview/";
            // Reads the sprite name of an icon under the pet card's bottom row, by slot path.
            string Icon(string slot) => Commands.Find(Card + "bottom/" + slot + "/icon").GetComponent<UISprite>().spriteName;
            try
            {
                // A non-zero pet id makes ChatLine write the sender id into the ulong field, and
                // the line becomes a pet link with its fixed text around the pet name.
                ChatLine(1, 7, "Alice", "Flame Fox", 501);
                Singleton<ChatControl>.Instance.OpenChatUI();
                Assert.Equal("[World] [url=roleName]Alice[/url]: look at my pet [url=trump]Flame Fox[/url]", Game.Label(Chat + "lines/grid/0/content"));
                using (TestServer server = new TestServer())
                {
                    Game.Do("click " + Chat + "lines/grid/0/content");
                    // Tapping a pet link asks 38.22 for that pet and does not open the player
                    // card, so the tap goes to the link rather than the name.
                    Assert.Equal("38.22 0000000000000007000001f5", server.Next());
                    Assert.False(SeeOtherInfoAlert.Instance.IsOpened);
                }
                // The fox (a companion, level 7, 3 stars, skill 1 open, the Fang Charm worn) shows
                // its model's panel; a sword (an artifact) the icon panel.
                PTrump fox = new PTrump { id = 501, trumpId = 123, level = 7, star = 3, quality = 1, talentSkill = 2001 };
                fox.skills.Add(new PPetSkill { id = 1, lvl = 1 });
                fox.embedItems.Add(new PKeyValue { key = 1, val = 150001 });
                // A 38.22 reply is a result byte, 0 for success, then the pet. The fox is a
                // companion, so the lingbao panel shows and the fabao panel stays hidden.
                WorldTests.Receive(38, 22, new MemoryStream(Bytes(s => { proto_util.writeUByte(s, 0); fox.write(s); })));
                Assert.Equal(("[FFFFFF]Flame Fox[-]", "7"), (Game.Label(Card + "lingbao/top/name"), Game.Label(Card + "lingbao/centre/lvl/lvl_txt")));
                Assert.True(Game.Active(Card + "lingbao/top/stars/3") && !Game.Active(Card + "lingbao/top/stars/4") && !Game.Active(Card + "fabao"));
                // The talent skill 2001 fills the first skill slot, and the Fang Charm 150001,
                // embedded under key 1, fills equipment slot 1.
                Assert.Equal(("2001", "3001", "150001"), (Icon("jineng/1"), Icon("jineng/2"), Icon("zhuanbei/1")));
                // Equipment slot 2 is empty, so its placeholder label shows.
                Assert.True(Game.Active(Card + "bottom/zhuanbei/2/Label"));
                TrumpChatShowView.Instance.CloseView();
                PlayerLoop.RunFrame(1f / 30);
                // Pet 201 is an artifact, so the same reply path now shows the fabao panel instead
                // of the lingbao one.
                PTrump sword = new PTrump { id = 601, trumpId = 201, level = 5, quality = 1, star = 1, talentSkill = 2001 };
                WorldTests.Receive(38, 22, new MemoryStream(Bytes(s => { proto_util.writeUByte(s, 0); sword.write(s); })));
                Assert.True(Game.Active(Card + "fabao") && !Game.Active(Card + "lingbao"));
                Assert.Equal("5", Game.Label(Card + "fabao/centre/lvl/lvl_txt"));
            }
            finally
            {
                TrumpChatShowView.Instance.CloseView();
                // Clears the pet held from the last reply so later tests start without it.
                TrumpMode.Instance.P_Trump = null;
                CloseChat();
            }
        }

        [Fact]
        public void AVoiceLinePlaysWithTheGameSoundMutedUntilItEndsAndATapOnAnotherWhileItPlaysCoversIt()
        {
            try
            {
                // Two voice lines of 500 bytes each give one line to tap in the chat window and a
                // second one in the main screen's list.
                VoiceLine(500);
                VoiceLine(500);
                Singleton<ChatControl>.Instance.OpenChatUI();
                // The main screen's list entry at index 1 mirrors the chat window's second line,
                // as the next check shows.
                GameObject main = MainLeftView.Instance.msgList[1];
                Assert.Equal("[World] [url=roleName]Alice[/url]: (voice message: tap to play)", Game.Label(Chat + "lines/grid/0/content"));
                Assert.Equal(Game.Label(Chat + "lines/grid/1/content"), main.transform.Find("content").GetComponent<UILabel>().text);
                Assert.True(Game.Active(Chat + "lines/grid/0/sound") && main.transform.Find("sound").gameObject.activeSelf);

                Game.Do("click " + Chat + "lines/grid/0/content");
                TweenAlpha first = Commands.Find(Chat + "lines/grid/0/sound").GetComponent<TweenAlpha>();
                // Playing mutes the game's sound and starts the first line's pulsing speaker.
                Assert.True(SoundMgr.Instance.Mute && first.enabled);
                PlayerLoop.Run(0.2f);
                // The main screen's line takes the same tap: it covers the first, which stops.
                UICamera.Tap(main.transform.Find("content").gameObject);
                TweenAlpha second = main.transform.Find("sound").GetComponent<TweenAlpha>();
                Assert.True(second.enabled && !first.enabled);
                // At 0.4 s into the second line the mute still holds.
                PlayerLoop.Run(0.4f);
                Assert.True(SoundMgr.Instance.Mute);
                // By 0.6 s the second 500-byte line has finished, so the mute lifts and its
                // speaker stops.
                PlayerLoop.Run(0.2f);
                Assert.False(SoundMgr.Instance.Mute || second.enabled);
            }
            finally
            {
                CloseChat();
            }
        }

        [Fact]
        public void TheChatFilterFlagsLinesMostlyOfTheAdvertisementSampleOrWithFifteenOfItsCharacters()
        {
            // "QQ1" is too short to be flagged.
            Assert.False(ChatFilterUtil.isAdvertisement("QQ1"));
            Assert.True(ChatFilterUtil.isAdvertisement("QQ 1234567890 5555"));
            // A single short number among words is not flagged.
            Assert.False(ChatFilterUtil.isAdvertisement("call me at 123, ok?"));
            // Three five-digit numbers make 15 digits, enough to flag an otherwise plain sentence.
            Assert.True(ChatFilterUtil.isAdvertisement("meet at room 12345 and 67890 or 13579 today"));
            // Punctuation alone is not flagged.
            Assert.False(ChatFilterUtil.isAdvertisement("!!!! ???? .... ,,,,"));
        }
    }
}
