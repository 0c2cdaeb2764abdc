/*
 * Drives the trial screens end to end. Each test opens the hub or a trial window, checks the
 * requests sent through a TestServer, and feeds hand-written replies whose fields are written in
 * the order the receiving control reads them. Fights are then run by stepping PlayerLoop frames,
 * in real time where the fight's clock is the wall clock, and hits come through PetTests.Hit. The
 * game state is shared singletons such as MeVo, MapMode and each view's Instance. Every test
 * therefore undoes its level, map, pet list and open windows in a finally block, usually by
 * logging in again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.game;
using com.game.manager;
using com.game.module.battle;
using com.game.module.map;
using com.game.module.test;
using com.game.vo;
using com.u3d.bases.display.character;
using Com.Game.Module.Adventure;
using Com.Game.Module.Boss;
using Com.Game.Module.ClimbTower;
using Com.Game.Module.Copy;
using Com.Game.Module.Exploration;
using Com.Game.Module.FiveRefine;
using Com.Game.Module.GuardShengZong;
using Com.Game.Module.PvpDuel;
using Com.Game.Module.Role;
using Com.Game.Module.SummonBoss;
using Com.Game.Module.TeamCopy;
using Com.Game.Module.Trump;
using PCustomDataType;
using Proto;
using UnityEngine;
using Xunit;
using Type = ExperienceView.ExperienceItemType;

namespace Game.Tests
{
    /// <summary>
    /// The trials: the hub and the screens its tiles open, the duel, adventure, the caves, the
    /// five-element trial, team dungeons, summon and world bosses and the dungeon map, with the
    /// requests they send and the replies through their controls.
    /// </summary>
    public class TrialTests
    {
        /// <summary>
        /// Scene path of the trials hub; its tiles sit under Items/ by the index of their kind.
        /// </summary>
        private const string Hub = "MiddleLayer/ExperienceView/";
        private const string Duel = "MiddleLayer/PVPDuelView/";

        /// <summary>
        /// xUnit makes a new instance per test, so every test starts from a fresh start and the
        /// default login.
        /// </summary>
        public TrialTests()
        {
            Game.Start();
            WorldTests.LogIn();
        }

        /// <summary>
        /// Writes a reply body with write and passes it on to WorldTests.Receive under the given
        /// frame and message numbers.
        /// </summary>
        private static void Receive(byte frame, byte msg, Action<MemoryStream> write)
        {
            MemoryStream body = new MemoryStream();
            write(body);
            WorldTests.Receive(frame, msg, body);
        }

        /// <summary>The hub, then its tile of that kind.</summary>
        private static void Open(Type type)
        {
            // The hub is opened each time, because opening a tile closes it.
            ExperienceView.Instance.OpenView();
            // Each tile's path index is the integer value of its kind, so Open(Type.TEAM_COPY)
            // clicks Items/10.
            Game.Do("click " + Hub + "Items/" + (int)type + "/icon");
        }

        [Fact]
        public void TheHubShowsTheTrialsLockedBelowTheirLevelAndATileOpensItsScreen()
        {
            // Level 24 sits one below the level-25 lock of tile 3, so that tile shows as locked
            // while lower-level tiles do not.
            MeVo.instance.Level = 24;
            try
            {
                ExperienceView.Instance.OpenView();
                // Its layout file gives the hub's prefab its eleven tiles, in the order of their kinds.
                Assert.Equal(11, ExperienceView.Instance.items.Count);
                // The last of the eleven tiles is the team dungeons.
                Assert.Equal(Type.TEAM_COPY, ExperienceView.Instance.items[10].type);
                Assert.Equal("Opens at level 25", Game.Label(Hub + "Items/3/open"));
                Assert.Equal("Opens at level 30", Game.Label(Hub + "Items/10/open"));
                // Tiles 0 and 9 have no lock shown at level 24.
                Assert.False(Game.Active(Hub + "Items/9/open"));
                Assert.False(Game.Active(Hub + "Items/0/open"));
                // Tile 2 opens the climbing tower and closes the hub.
                Game.Do("click " + Hub + "Items/2/icon");
                Assert.True(ClimbTowerView.Instance.IsOpened);
                Assert.False(ExperienceView.Instance.IsOpened);
            }
            finally
            {
                // Puts the level back to 12, which every test here restores after raising it.
                MeVo.instance.Level = 12;
                ClimbTowerView.Instance.CloseView();
                ExperienceView.Instance.CloseView();
            }
        }

        [Fact]
        public void TheGuardNeedsAGuildAndTheQuizItsOpeningTime()
        {
            // The default login has no guild, so the guard tile only shows a message.
            Open(Type.GUARD);
            Assert.Equal("Join a guild first", Game.Label("TopLayer/Message"));
            Open(Type.QUIZ);
            Assert.Equal("The quiz is not open now", Game.Label("TopLayer/Message"));
            // The quiz refusal leaves the player on map 1001.
            Assert.Equal(1001u, MeVo.instance.mapId);
            ExperienceView.Instance.CloseView();
        }

        [Fact]
        public void TheGuardsTileOpensTheGuardForAGuildMember()
        {
            // A login with guild 7 lets the guard tile open. The finally block logs in again to
            // drop the guild.
            WorldTests.LogIn(guildId: 7);
            try
            {
                Open(Type.GUARD);
                Assert.True(GuardMainView.Instance.IsOpened);
                Assert.False(ExperienceView.Instance.IsOpened);
            }
            finally
            {
                GuardMainView.Instance.CloseView();
                WorldTests.LogIn();
            }
        }

        [Fact]
        public void TheDuelLobbyShowsTheRankAndStartsAndCancelsTheSearch()
        {
            MeVo.instance.Level = 30;
            try
            {
                using (TestServer server = new TestServer())
                {
                    // Sets the duel state message 36.2 to 1 before the lobby opens; the finally
                    // block sends 0 to reset it.
                    Receive(36, 2, b => proto_util.writeUByte(b, 1));
                    Open(Type.PVP_DUEL);
                    Assert.Equal("36.1", server.Next("36.1"));
                    // A 36.1 reply: the player's score 1200 and rank 7, then the ranking rows,
                    // then an empty active-pet list.
                    Receive(36, 1, b =>
                    {
                        proto_util.writeUInt(b, 1200);
                        proto_util.writeUShort(b, 7);
                        PPvpDuelRank.writeLoop(b, new List<PPvpDuelRank> { new PPvpDuelRank { rank = 1, name = "Lan", winTimes = 3, score = 2000 } });
                        PActiveTrump.writeLoop(b, new List<PActiveTrump>());
                    });
                    // The rank list's first row is item 01.
                    Assert.Equal(("1200", "7", "Lan", "2000"), (Game.Label(Duel + "longhu/myjf"), Game.Label(Duel + "longhu/mypm"), Game.Label(Duel + "longhu/panel/list/01/name"), Game.Label(Duel + "longhu/panel/list/01/fen")));
                    Game.Do("click " + Duel + "btn_start");
                    Assert.Equal("36.5", server.Next("36.5"));
                    // A 0 result on 36.5 shows the matching panel.
                    Receive(36, 5, b => proto_util.writeUByte(b, 0));
                    Assert.True(Game.Active(Duel + "matching"));
                    Game.Do("click " + Duel + "matching/btn_cel");
                    Assert.Equal("36.6", server.Next("36."));
                    // A 0 result on 36.6 hides the matching panel again.
                    Receive(36, 6, b => proto_util.writeUByte(b, 0));
                    Assert.False(Game.Active(Duel + "matching"));
                }
            }
            finally
            {
                MeVo.instance.Level = 12;
                Receive(36, 2, b => proto_util.writeUByte(b, 0));
                PVPDuelView.Instance.CloseView();
            }
        }

        [Fact]
        public void TheDuelRewardsMarkTheRowThatCoversThePlayersRank()
        {
            // The same 36.1 reply, with no rows, sets the player's rank to 7 before the reward
            // window opens.
            Receive(36, 1, b =>
            {
                proto_util.writeUInt(b, 1200);
                proto_util.writeUShort(b, 7);
                PPvpDuelRank.writeLoop(b, new List<PPvpDuelRank>());
                PActiveTrump.writeLoop(b, new List<PActiveTrump>());
            });
            PVPDuelRankView.Instance.OpenView();
            try
            {
                // The rows are copies of the first; the one marked has its "select" shown.
                List<string> marked = new List<string>();
                // Every reward row is checked for an active "select" sprite, and the first label
                // of each marked row is kept, so more than one mark would fail.
                foreach (Transform row in Commands.Find("TopLayer/PVPDuelRankView/panel/grid").transform)
                {
                    foreach (UISprite sprite in row.gameObject.GetComponentsInChildren<UISprite>(true))
                    {
                        if (sprite.name == "select" && sprite.gameObject.activeSelf)
                        {
                            marked.Add(row.gameObject.GetComponentsInChildren<UILabel>(true)[0].text);
                        }
                    }
                }
                // Rank 7 falls only in the row for places 4 to 10.
                Assert.Equal(new[] { "4th - 10th" }, marked);
                Assert.Equal("My rank: 7", Game.Label("TopLayer/PVPDuelRankView/lab_myRank"));
            }
            finally
            {
                PVPDuelRankView.Instance.CloseView();
            }
        }

        [Fact]
        public void ADuelResultShowsAndItsOkLeavesTheFight()
        {
            using (TestServer server = new TestServer())
            {
                // A 36.9 result: 1 for a win, then the score gained, 30, shown as "+30".
                Receive(36, 9, b => { proto_util.writeUByte(b, 1); proto_util.writeUInt(b, 30); });
                Assert.Equal(("Victory", "+30"), (Game.Label("TopLayer/PvPDuelResultView/result"), Game.Label("TopLayer/PvPDuelResultView/score")));
                Game.Do("click TopLayer/PvPDuelResultView/btn_ok");
                // OK sends 8.2 and closes the result window.
                Assert.Equal("8.2", server.Next("8."));
                Assert.False(PvPDuelResultView.Instance.IsOpened);
            }
        }

        /// <summary>A duel found (36.7, 36.8): Mo, job 2, role 20002 at level 28 with 800/1000 HP, and his Frost Wolf 702.</summary>
        private static void FoundDuel()
        {
            // 36.7 gives the opponent's job and name; 36.8 gives his role, level, attributes and
            // pets.
            Receive(36, 7, b => { proto_util.writeUByte(b, 2); proto_util.writeString(b, "Mo"); });
            Receive(36, 8, b =>
            {
                // One opponent, id 20002 at level 28, with one attribute block and the Frost Wolf,
                // pet 702.
                proto_util.writeShort(b, 1);
                proto_util.writeUInt(b, 20002);
                proto_util.writeUShort(b, 28);
                proto_util.writeShort(b, 1);
                new PBaseAttr { hpCur = 800, hpFull = 1000, mpCur = 300, mpFull = 300 }.write(b);
                PTrump.writeLoop(b, new List<PTrump> { new PTrump { id = 702, trumpId = 124, level = 8 } });
            });
        }

        [Fact]
        public void AFoundDuelTakesThePlayerToTheDuelMapWithTheOpponentAndHisPetAndItsHudCountsDownItsTimeLimit()
        {
            const string Battle = "BaseLayer/BattleView/";
            try
            {
                using (TestServer server = new TestServer())
                {
                    FoundDuel();
                    // A found duel answers with 36.10 and moves the player to the duel map 61001.
                    Assert.Equal("36.10", server.Next("36."));
                }
                Assert.Equal(61001u, MeVo.instance.mapId);
                PlayerVo mo = PlayerMgr.instance.getPlayer(20002);
                // The opponent becomes a player entry whose current HP, 800, comes from the
                // attribute block.
                Assert.Equal(("Mo", 2, 800u), (mo.Name, (int)mo.job, mo.CurHp));
                // His companion comes with the fight panel's first look at him.
                PlayerLoop.RunFrame(1f / 30);
                // The one frame run is what brings his wolf onto the map with its model shown.
                Assert.Equal((702u, true), (mo.ActiveTrump.Id, AppMap.Instance.GetPlayer(20002).PetDisplay.GoCloth.activeSelf));
                // A two-minute limit reads 02:00 or 01:59, depending on where the last second
                // boundary fell.
                Assert.Contains(Game.Label(Battle + "time"), new[] { "02:00", "01:59" });
                Assert.Equal(("800/1000", "28"), (Game.Label(Battle + "vser/sld_hp/hp"), Game.Label(Battle + "vser/lv")));
                // A duel can't be stopped.
                Assert.False(Game.Active(Battle + "btn_stop"));

                // Closed, its countdown no longer runs: a longer fight does not show.
                string left = Game.Label(Battle + "time");
                PVPFightView.Instance.CloseView();
                // Pushing the end back 600 s would lengthen the countdown, but the closed view no
                // longer updates the label, so it stays as it was.
                MapMode.EndTimestamp += 600;
                PlayerLoop.Run(2f);
                Assert.Equal(left, Game.Label(Battle + "time"));
            }
            finally
            {
                PVPFightView.Instance.CloseView();
                // Clears the map's time limit so later tests start without one.
                MapMode.expire = 0;
                WorldTests.LogIn();
            }
        }

        [Fact]
        public void WithOtherPlayersHiddenInTheSettingsTheDuelOpponentsPetStandsWithoutItsModel()
        {
            const string Toggle = "MiddleLayer/SystemSettingView/chb_hidePlayer";
            try
            {
                // Opens the settings from the main screen; the toggle then hides other players.
                Game.Do("click NoneLayer/MainView/topRight/vertical/btn_gongneng/function/grid/btn_setting");
                Game.Do("click " + Toggle);
                FoundDuel();
                PlayerLoop.RunFrame(1f / 30);
                com.u3d.bases.display.character.PetDisplay wolf = AppMap.Instance.GetPlayer(20002).PetDisplay;
                // The wolf's base object stands, but its model (GoCloth) is off while other
                // players are hidden.
                Assert.Equal((true, false), (wolf.GoBase.activeSelf, wolf.GoCloth.activeSelf));
            }
            finally
            {
                // Clicking the toggle again restores the setting for later tests.
                Com.Game.Module.SystemSetting.SystemSettingView.Instance.OpenView();
                Game.Do("click " + Toggle);
                Com.Game.Module.SystemSetting.SystemSettingView.Instance.CloseView();
                PVPFightView.Instance.CloseView();
                MapMode.expire = 0;
                WorldTests.LogIn();
            }
        }

        /// <summary>The adventures (40.1): a beaten bandit, then Li (level 27, Azure Hall) to fight; a fight lasts seconds.</summary>
        private static void Adventures(ushort seconds = 90)
        {
            Receive(40, 1, b =>
            {
                proto_util.writeUByte(b, 0);
                // Wu has status 3 and Li status 2; only Li carries a pet.
                List<PAdventureInfo> list = new List<PAdventureInfo>
                {
                    new PAdventureInfo { adventureId = 1, level = 24, name = "Wu", guildName = "", job = 2, status = 3 },
                    new PAdventureInfo { adventureId = 2, level = 27, name = "Li", guildName = "Azure Hall", job = 3, status = 2 }
                };
                list[1].trumps.Add(new PTrump { id = 1, trumpId = 123, level = 10, star = 3 });
                // Each adventure goes on the wire field by field, after a short count, with the
                // fight length last.
                proto_util.writeShort(b, (short)list.Count);
                foreach (PAdventureInfo info in list)
                {
                    proto_util.writeUInt(b, info.adventureId);
                    proto_util.writeUShort(b, info.level);
                    proto_util.writeString(b, info.name);
                    proto_util.writeString(b, info.guildName);
                    proto_util.writeUByte(b, info.job);
                    proto_util.writeUByte(b, info.status);
                    PTrump.writeLoop(b, info.trumps);
                }
                proto_util.writeUShort(b, seconds);
            });
        }

        [Fact]
        public void TheAdventureScreenAsksForTheAdventuresAndShowsTheOpponentToFight()
        {
            const string Info = "MiddleLayer/AdventureView/info/";
            using (TestServer server = new TestServer())
            {
                Open(Type.ADVENTURE);
                // The adventure tile asks 40.1 on opening.
                Assert.Equal("40.1", server.Next("40."));
            }
            Adventures();
            Assert.Equal(("LV.27Li  (2/15)", "Guild: Azure Hall"), (Game.Label(Info + "name"), Game.Label(Info + "gonghui")));
            // The start button shows, and of the two frames only the first one's sprite is on.
            Assert.True(Game.Active(Info + "btn_ks") && Game.Active(Info + "kuang1/Sprite") && !Game.Active(Info + "kuang2/Sprite"));
            AdventureView.Instance.CloseView();
        }

        /// <summary>
        /// Li's fight, as the player begins it from the adventure tile: the fight's reply (40.2) with
        /// his stats (700 of 800 HP) and pets, the fight lasting seconds.
        /// </summary>
        private static void Fight(ushort seconds, params PTrump[] pets)
        {
            // Opens the adventure tile and gives it Li's adventure with the fight length
            // requested.
            Open(Type.ADVENTURE);
            Adventures(seconds);
            using (TestServer server = new TestServer())
            {
                // With no pets there is no line-up to choose: the fight is asked at once.
                Game.Do("click MiddleLayer/AdventureView/info/btn_ks");
                // Li's fight asks 40.2 for adventure 2.
                Assert.Equal("40.2 00000002", server.Next("40."));
            }
            // A 40.2 reply: result 0, two short fields, Li's attributes of 700 of 800 HP, 15 zero
            // bytes for the fields that follow them, then his pets.
            Receive(40, 2, b =>
            {
                proto_util.writeUByte(b, 0);
                proto_util.writeShort(b, 0);
                proto_util.writeShort(b, 1);
                new PBaseAttr { hpCur = 700, hpFull = 800, mpCur = 50, mpFull = 100 }.write(b);
                b.Write(new byte[15], 0, 15);
                PTrump.writeLoop(b, new List<PTrump>(pets));
            });
        }

        /// <summary>Li's fight (90 s) with his fox beside him: pet 7, a Flame Fox with 100 HP.</summary>
        private static void FightWithHisFox()
        {
            // The fox is pet 7 with one skill, so the fight has a companion to fell.
            PTrump fox = new PTrump { id = 7, trumpId = 123, level = 10, star = 3 };
            fox.skills.Add(new PPetSkill { id = 3, lvl = 1 });
            Fight(90, fox);
        }

        /// <summary>
        /// Unpauses a stopped fight before closing, then clears the time limit and logs in again,
        /// which puts the player back on the starting map.
        /// </summary>
        private static void LeaveFight()
        {
            if (BattleView.Instance.IsStopped)
            {
                BattleView.Instance.StopGame(null);
            }
            AdventureFightView.Instance.CloseView();
            AdventureView.Instance.CloseView();
            MapMode.expire = 0;
            WorldTests.LogIn();
        }

        /// <summary>Runs frames as the player does, in real time (the fight's clock is the wall clock), until done() holds.</summary>
        private static void RunInRealTime(Func<bool> done)
        {
            // Frame n is due n/30 s after the start. When the loop is ahead of the wall clock it
            // sleeps the difference: frame 30 reached after 0.8 s sleeps 0.2 s. A condition that
            // already holds runs no frame at all.
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (int frame = 1; !done(); frame++)
            {
                PlayerLoop.RunFrame(1f / 30);
                double ahead = frame / 30.0 - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
        }

        [Fact]
        public void AnAdventureFightTakesThePlayerToItsMapWhereTheStopButtonHoldsItsCountdownUntilItRunsOut()
        {
            const string Battle = "BaseLayer/BattleView/";
            try
            {
                // A 2 s fight begun early in a clock second.
                System.Threading.Thread.Sleep(1100 - DateTime.UtcNow.Millisecond);
                Fight(2);
                // The adventure fight is on map 17001, with Li's 700 of 800 HP and his level 27 on
                // the panel.
                Assert.Equal(17001u, MeVo.instance.mapId);
                Assert.Contains(Game.Label(Battle + "time"), new[] { "00:02", "00:01" });
                Assert.Equal(("700/800", "27"), (Game.Label(Battle + "vser/sld_hp/hp"), Game.Label(Battle + "vser/lv")));

                // Stopped at .9 of a second for 1.15 s, across two clock seconds, the countdown stands
                // still; let go, it goes on with the time it had and runs out to the loss.
                using (TestServer server = new TestServer())
                {
                    // Runs frames until the wall clock reaches .9 of a second, so the 1.15 s pause
                    // that follows crosses into the next second.
                    RunInRealTime(() => DateTime.UtcNow.Millisecond >= 900);
                    string time = Game.Label(Battle + "time");
                    Game.Do("click " + Battle + "btn_stop");
                    System.Diagnostics.Stopwatch held = System.Diagnostics.Stopwatch.StartNew();
                    RunInRealTime(() => held.Elapsed.TotalSeconds >= 1.15);
                    // After 1.15 s paused the pause panel shows, and the countdown reads exactly
                    // what it read before.
                    Assert.Equal((true, time), (Game.Active(Battle + "pause"), Game.Label(Battle + "time")));
                    Game.Do("click " + Battle + "btn_stop");
                    // Unpaused, the remaining time runs out within 4 s of the pause and the fight
                    // ends lost, with result 00.
                    RunInRealTime(() => held.Elapsed.TotalSeconds >= 4);
                    Assert.StartsWith("40.3 00", server.Next("40.3"));
                    Assert.Equal("00:00", Game.Label(Battle + "time"));
                }

                // Closed, its stop button goes.
                AdventureFightView.Instance.CloseView();
                // Closing the fight view removes its stop button from the battle view.
                Assert.False(Game.Active(Battle + "btn_stop"));
            }
            finally
            {
                LeaveFight();
            }
        }

        [Fact]
        public void AnAdventureFightIsWonWhenTheOpponentFallsAfterHisCompanionAndTheResultLeavesIt()
        {
            try
            {
                FightWithHisFox();
                // Li stands on the map under the adventure's id, his fox beside him; the panel follows his HP.
                PlayerDisplay li = AppMap.Instance.GetPlayer(2);
                Assert.Same(AdventureMode.Instance.vsPlayerAttr, li.GetMeVoByType<PlayerVo>());
                Assert.NotNull(li.PetDisplay);
                using (TestServer server = new TestServer())
                {
                    // His fox falls first: no result yet.
                    MeVo.instance.CurHp = 450;
                    PetTests.Hit(2, 10001, 3, 7, 5000);
                    PlayerLoop.Run(0.1f);
                    Assert.True(server.None());
                    // A 700 hit equals Li's remaining HP, so his bar reads 0/800 and the fight is
                    // won.
                    PetTests.Hit(2, 10001, 2, 2, 700);
                    PlayerLoop.Run(0.1f);
                    Assert.Equal("0/800", Game.Label("BaseLayer/BattleView/vser/sld_hp/hp"));
                    // Won, the seconds left, the player's HP (450 of 1000) and his pet's (none) in ten-thousandths.
                    string result = server.Next("40.3");
                    Assert.StartsWith("40.3 01", result);
                    Assert.EndsWith("0000119400000000", result);
                    // A 40.3 reply with result 0 shows the win effect; 3 s later the fight sends
                    // 8.2 and closes.
                    Receive(40, 3, b =>
                    {
                        proto_util.writeUByte(b, 0);
                        proto_util.writeUByte(b, 1);
                        proto_util.writeShort(b, 0);
                    });
                    Assert.True(Game.Active("TopLayer/effect_30002"));
                    PlayerLoop.Run(3f);
                    Assert.Equal("8.2", server.Next("8.2"));
                    Assert.False(AdventureFightView.Instance.IsOpened);
                }
            }
            finally
            {
                LeaveFight();
            }
        }

        [Fact]
        public void AnAdventureFightIsWonWhenHisCompanionFallsAfterTheOpponent()
        {
            try
            {
                FightWithHisFox();
                using (TestServer server = new TestServer())
                {
                    // Li falls first: his fox still stands, no result yet.
                    PetTests.Hit(2, 10001, 2, 2, 700);
                    PlayerLoop.Run(0.1f);
                    Assert.True(server.None());
                    PetTests.Hit(2, 10001, 3, 7, 5000);
                    PlayerLoop.Run(0.1f);
                    Assert.StartsWith("40.3 01", server.Next("40.3"));
                }
            }
            finally
            {
                LeaveFight();
            }
        }

        [Fact]
        public void AnAdventureFightIsLostWhenThePlayerDies()
        {
            try
            {
                Fight(90);
                using (TestServer server = new TestServer())
                {
                    // A 2000 hit on the player, 10001, kills him and sends the loss, with result
                    // 00.
                    PetTests.Hit(2, 2, 2, 10001, 2000);
                    PlayerLoop.Run(0.1f);
                    Assert.StartsWith("40.3 00", server.Next("40.3"));
                }
            }
            finally
            {
                LeaveFight();
            }
        }

        /// <summary>The caves (8.30): entries used, refresh price, caves, seconds to wait.</summary>
        private static void Caves(byte used, int coolTime)
        {
            // An 8.30 reply: entries used, the refresh price 20, cave ids 1 to 3, then the
            // cooldown in seconds.
            Receive(8, 30, b =>
            {
                proto_util.writeUByte(b, used);
                proto_util.writeUInt(b, 20);
                proto_util.writeLoopUInt(b, new List<uint> { 1, 2, 3 });
                proto_util.writeUInt(b, (uint)coolTime);
            });
        }

        [Fact]
        public void TheCavesShowThreeCavesARefreshChangesThemAndEnteringOneOpensTheLineUp()
        {
            const string Caves3 = "MiddleLayer/ExplorationView/MianView/";
            // Gives the player one pet, so entering a cave has a line-up to choose.
            Receive(38, 1, b => PTrump.writeLoop(b, new List<PTrump> { new PTrump { id = 501, trumpId = 123, level = 5, star = 1 } }));
            try
            {
                using (TestServer server = new TestServer())
                {
                    Open(Type.EXPLORATION);
                    Caves(3, 0);
                    // The entry count reads used over 10, and the caves fill copy_1 to copy_3 in
                    // list order.
                    Assert.Equal(("3/10", "20", "Fox Den", "Ember Pit"), (Game.Label(Caves3 + "count"), Game.Label(Caves3 + "jinbi/num"), Game.Label(Caves3 + "copy_1/title"), Game.Label(Caves3 + "copy_3/title")));
                    Game.Do("click " + Caves3 + "btn_refresh");
                    Assert.Equal("8.31", server.Next("8.31"));
                    // A 0 result on 8.31 brings a new price of 40 and caves 2, 3 and 4, which
                    // shift into the three slots.
                    Receive(8, 31, b =>
                    {
                        proto_util.writeUByte(b, 0);
                        proto_util.writeUInt(b, 40);
                        proto_util.writeLoopUInt(b, new List<uint> { 2, 3, 4 });
                    });
                    Assert.Equal(("40", "Frost Grotto", "Moss Cave"), (Game.Label(Caves3 + "jinbi/num"), Game.Label(Caves3 + "copy_1/title"), Game.Label(Caves3 + "copy_3/title")));

                    // A refresh the server refuses leaves the caves as they are.
                    Receive(8, 31, b => proto_util.writeUByte(b, 1));
                    Assert.Equal(("The request failed.", "Frost Grotto"), (Game.Label("TopLayer/Message"), Game.Label(Caves3 + "copy_1/title")));
                    Game.Do("click " + Caves3 + "copy_1/btn_fight");
                    Assert.True(TrumpChoiceView.Instance.IsOpened);

                    // The line-up chosen, the player is on the cave's map, the windows gone.
                    Game.Do("click MiddleLayer/TrumpChoice/xianchong/xinxi/btn_fight");
                    // With the line-up chosen, the map becomes Frost Grotto, the cave in slot 1,
                    // and the object /100_10001 is present.
                    Assert.Equal(("Frost Grotto", true), (AppMap.Instance.mapParser.MapVo.name, Game.Active("/100_10001")));
                    Assert.False(TrumpChoiceView.Instance.IsOpened || ExplorationView.Instance.IsOpened);
                }
            }
            finally
            {
                TrumpChoiceView.Instance.CloseView();
                ExplorationView.Instance.CloseView();
                // Empties the pet list again and logs in again, which moves the player off the
                // cave's map.
                Receive(38, 1, b => PTrump.writeLoop(b, new List<PTrump>()));
                WorldTests.LogIn();
            }
        }

        [Fact]
        public void ACaveIsNotEnteredWithNoEntriesLeftNorWhileTheCavesCoolDown()
        {
            const string Fight = "click MiddleLayer/ExplorationView/MianView/copy_1/btn_fight";
            try
            {
                Open(Type.EXPLORATION);
                // A 300 s cooldown blocks entry even with entries left.
                Caves(3, 300);
                Game.Do(Fight);
                Assert.Equal("The caves are cooling down", Game.Label("TopLayer/Message"));
                // With 10 of 10 entries used, the entries message shows, even though the cooldown
                // is still running.
                Caves(10, 300);
                Game.Do(Fight);
                Assert.Equal("No entries left today", Game.Label("TopLayer/Message"));
                Assert.False(TrumpChoiceView.Instance.IsOpened);
            }
            finally
            {
                // Resets the cave counts and cooldown for later tests.
                Caves(0, 0);
                ExplorationView.Instance.CloseView();
            }
        }

        /// <summary>The five-element trial's stages (8.41): 93001 to 93005, at wave 3 of 5 but the third, at 6.</summary>
        private static void Stages()
        {
            Receive(8, 41, b =>
            {
                // Five stages, each as id, wave and wave count. Stage 93003 (i equal to 2) is
                // given wave 6 of 5.
                proto_util.writeShort(b, 5);
                for (uint i = 0; i < 5; i++)
                {
                    proto_util.writeUInt(b, 93001 + i);
                    proto_util.writeUShort(b, (ushort)(i == 2 ? 6 : 3));
                    proto_util.writeUShort(b, 5);
                }
            });
        }

        [Fact]
        public void TheFiveElementTrialShowsItsEnergyKeepsItsStagesAndTakesAStagesReward()
        {
            const string Five = "MiddleLayer/FiveRefineView/";
            try
            {
                using (TestServer server = new TestServer())
                {
                    Open(Type.SUMMON_FIVE_REFINE);
                    Assert.Equal("8.41", server.Next("8.41"));
                    // An 8.40 reply sets the energy to 120 of 200.
                    Receive(8, 40, b => proto_util.writeUByte(b, 120));
                    Stages();
                    Assert.Equal("120/200", Game.Label(Five + "energy"));
                    // The stages are kept in the order received, each with its wave.
                    Assert.Equal(new ushort[] { 3, 3, 6, 3, 3 }, FiveRefineMode.Instance.refineList.ConvertAll(t => t.wave));
                    // Each stage shows its waves; the third, past its last wave, is cleared and can't be entered.
                    Assert.Equal("Wave 3/5", Game.Label(Five + "items/1/sldWave/wave"));
                    // The stage items are numbered from 1, so items/3 is 93003, whose wave 6 is
                    // past its 5 waves.
                    Assert.Equal("All waves cleared", Game.Label(Five + "items/3/sldWave/wave"));
                    Assert.False(Game.Active(Five + "items/3/btn_enter"));
                    Assert.True(Game.Active(Five + "items/1/btn_enter"));

                    // A stage was fought (8.42): its reward is taken free (8.43, type 0).
                    Receive(8, 42, b =>
                    {
                        proto_util.writeUInt(b, 93001);
                        proto_util.writeUShort(b, 4);
                        proto_util.writeUShort(b, 5);
                        PKeyValue.writeLoop(b, new List<PKeyValue> { new PKeyValue { key = 110001, val = 2 } });
                    });
                    Assert.Equal(4, FiveRefineMode.Instance.GetRefineInfo(93001).wave);
                    Assert.Equal("Wave 4/5", Game.Label(Five + "items/1/sldWave/wave"));
                    Assert.Equal("Spirit Essence", Game.Label("TopLayer/FiveRefineRewardView/name"));
                    Game.Do("click TopLayer/FiveRefineRewardView/btn_free");
                    // Taking the reward free sends 8.43 with type 0.
                    Assert.Equal("8.43 00", server.Next("8.43"));
                    Receive(8, 43, b => proto_util.writeUByte(b, 0));
                    Assert.Equal("Reward taken", Game.Label("TopLayer/Message"));

                    // The energy is never above 200.
                    Receive(8, 40, b => proto_util.writeUByte(b, 250));
                    // An energy of 250 is shown capped at 200.
                    Assert.Equal("200/200", Game.Label(Five + "energy"));
                }
            }
            finally
            {
                FiveRefineView.Instance.CloseView();
            }
        }

        [Fact]
        public void AFiveElementStageIsEnteredAtItsStartOnceItsLineUpIsChosen()
        {
            Receive(38, 1, b => PTrump.writeLoop(b, new List<PTrump> { new PTrump { id = 501, trumpId = 123, level = 5, star = 1 } }));
            try
            {
                Open(Type.SUMMON_FIVE_REFINE);
                Stages();
                // Items are numbered from 1, so items/2 enters stage 93002.
                Game.Do("click MiddleLayer/FiveRefineView/items/2/btn_enter");
                Assert.True(TrumpChoiceView.Instance.IsOpened);
                // The duel's saved line-up comes in while the stage's is chosen.
                Receive(38, 14, b => { proto_util.writeUByte(b, 0); proto_util.writeUByte(b, 16); proto_util.writeShort(b, 0); proto_util.writeShort(b, 0); proto_util.writeShort(b, 0); });
                Game.Do("click MiddleLayer/TrumpChoice/xianchong/xinxi/btn_fight");
                Assert.Equal(93002u, AppMap.Instance.mapParser.MapId);
                // The stage is entered at its start position, (5, 0, 1.8).
                Assert.Equal(new Vector3(5f, 0, 1.8f), AppMap.Instance.me.GoBase.transform.position);
            }
            finally
            {
                TrumpChoiceView.Instance.CloseView();
                FiveRefineView.Instance.CloseView();
                Receive(38, 1, b => PTrump.writeLoop(b, new List<PTrump>()));
                WorldTests.LogIn();
            }
        }

        [Fact]
        public void TheTeamDungeonsListTheirDungeonsAndTriesAndLookForATeamForTheOneChosen()
        {
            const string Team = "MiddleLayer/TeamCopyView/";
            MeVo.instance.Level = 30;
            try
            {
                using (TestServer server = new TestServer())
                {
                    Open(Type.TEAM_COPY);
                    Assert.Equal("8.50", server.Next("8.50"));
                    // An 8.50 reply: the first two bytes give tries 2 of 3, shown green as "2/3".
                    // A flag and a list of two dungeon entries follow.
                    Receive(8, 50, b =>
                    {
                        proto_util.writeUByte(b, 2);
                        proto_util.writeUByte(b, 3);
                        proto_util.writeBool(b, true);
                        proto_util.writeShort(b, 2);
                        proto_util.writeUInt(b, 2);
                        proto_util.writeUByte(b, 1);
                        proto_util.writeUInt(b, 1);
                        proto_util.writeUByte(b, 1);
                    });
                    Assert.Equal("Tries left: [00ff00]2/3[-]", Game.Label(Team + "num"));
                    // The template item shows the level-40 lock; the first clone is the chosen
                    // dungeon, Demon Cave.
                    Assert.Equal("Opens at level 40", Game.Label(Team + "scrollView/grid/item/lock"));
                    Assert.Equal("Demon Cave", Game.Label(Team + "scrollView/grid/item(Clone)/name"));
                    Assert.True(Game.Active(Team + "scrollView/grid/item(Clone)/select"));

                    // Below the fight value advised, the search starts once confirmed.
                    Game.Do("click " + Team + "btn_SingleMatch");
                    // Below the advised fight value a confirm dialog comes first; the search
                    // request goes out only after OK.
                    Game.Do("click HighLayer/ConfirmView/btn_ok");
                    Assert.Equal("8.51 0100000001", server.Next("8.51"));
                    // A 0 result on 8.51 shows the matching panel.
                    Receive(8, 51, b => proto_util.writeUByte(b, 0));
                    Assert.True(Game.Active(Team + "matching"));
                }
            }
            finally
            {
                MeVo.instance.Level = 12;
                TeamCopyView.Instance.CloseView();
            }
        }

        [Fact]
        public void TheSummonLogsShowWhoSummonedAndARoundRewardShowsTheDamageAndGoods()
        {
            try
            {
                using (TestServer server = new TestServer())
                {
                    SummonBossHistoryView.Instance.OpenView(SummonBossMode.BossTypeWeapon);
                    // Opening the log for the weapon boss asks 47.6 with that boss type.
                    Assert.Equal("47.6 01", server.Next("47."));
                }
                // A 47.6 log entry: who summoned, the hour 9 and minute 5 shown as 09:05, the
                // boss, and goods 900002 times 500 shown as Gold.
                Receive(47, 6, b =>
                {
                    proto_util.writeUByte(b, 1);
                    proto_util.writeShort(b, 1);
                    proto_util.writeUInt(b, 1001);
                    proto_util.writeString(b, "Lan");
                    proto_util.writeUByte(b, 9);
                    proto_util.writeUByte(b, 5);
                    PKeyValue.writeLoop(b, new List<PKeyValue> { new PKeyValue { key = 900002, val = 500 } });
                    PKeyValue.writeLoop(b, new List<PKeyValue>());
                });
                Assert.Equal("[03cc04]Lan[-] summoned at [03cc04]09:05[-] the boss [FF0000]Blade Demon[-] and got [03cc04]500[-] x [FF7800]Gold[-]", Game.Label("TopUILabyer/SummonBossHistoryView/ScrolView/grid/item/content"));
                // A 47.4 round reward: damage 8800, then goods 900002 times 300, named in the
                // reward window.
                Receive(47, 4, b =>
                {
                    proto_util.writeUInt(b, 8800);
                    PKeyValue.writeLoop(b, new List<PKeyValue> { new PKeyValue { key = 900002, val = 300 } });
                });
                Assert.Equal(("8800", "Gold"), (Game.Label("MiddleLayer/SummonBossRewardView/window/body/Damage/Value"), Game.Label("MiddleLayer/SummonBossRewardView/window/body/Award/itemName")));
            }
            finally
            {
                SummonBossHistoryView.Instance.CloseView();
                SummonBossRewardView.Instance.CloseView();
            }
        }

        [Fact]
        public void TheWorldBossShowsItsEntriesAndItsDamageRankingInOrderWithMedalsForTheFirstThree()
        {
            const string Rank = "MiddleLayer/WorldBossView/topList/";
            try
            {
                // A 22.1 status reply whose first byte, 2, is the entries left shown on the world
                // boss tab.
                Receive(22, 1, b =>
                {
                    proto_util.writeUByte(b, 2);
                    proto_util.writeBool(b, false);
                    proto_util.writeUInt(b, 0);
                    proto_util.writeString(b, "20:00-20:30");
                    proto_util.writeUByte(b, 0);
                    proto_util.writeUInt(b, 50);
                    proto_util.writeUInt(b, 1001);
                });
                using (TestServer server = new TestServer())
                {
                    Open(Type.BOSS);
                    Assert.Equal("Entries left: 2", Game.Label("MiddleLayer/WorldBossView/open/leftTime"));
                    Assert.Equal("22.3", server.Next("22."));
                    Receive(22, 3, b =>
                    {
                        proto_util.writeUShort(b, 5);
                        proto_util.writeUInt(b, 12000);
                        proto_util.writeShort(b, 4);
                        string[] names = { "Lan", "Mo", "Yun", "Shi" };
                        // Four rows, ids 20001 to 20004. Damage drops by 10000 per row: 50000,
                        // 40000, 30000, 20000.
                        for (int i = 0; i < 4; i++)
                        {
                            proto_util.writeUInt(b, (uint)(20001 + i));
                            proto_util.writeString(b, names[i]);
                            proto_util.writeUByte(b, 1);
                            proto_util.writeUInt(b, (uint)(50000 - i * 10000));
                        }
                    });
                    // The player's place is 5, with 12000 damage.
                    Assert.Equal(("5", "12000"), (Game.Label(Rank + "myNum"), Game.Label(Rank + "myFightNum")));
                    Assert.Equal(("[u]Lan[-]", "50000", "30000"), (Game.Label(Rank + "Items/grid/0/btn_name/Label"), Game.Label(Rank + "Items/grid/0/fightNum"), Game.Label(Rank + "Items/grid/0/gold")));
                    // Shi, the fourth row, gets 20000 damage and the plain number "4" as his
                    // place.
                    Assert.Equal(("[u]Shi[-]", "20000", "4"), (Game.Label(Rank + "Items/grid/3/btn_name/Label"), Game.Label(Rank + "Items/grid/3/fightNum"), Game.Label(Rank + "Items/grid/3/num")));
                    UISprite third = Commands.Find(Rank + "Items/grid/2/num").GetComponent<UISprite>();
                    // The first three places show medal sprites; the third row's is icon_LVthree.
                    Assert.True(third.enabled && third.spriteName == "icon_LVthree");
                    // From the fourth place on, the medal sprite is off.
                    Assert.False(Commands.Find(Rank + "Items/grid/3/num").GetComponent<UISprite>().enabled);

                    // A name shows that player's card.
                    Game.Do("click " + Rank + "Items/grid/1/btn_name");
                    // Row 1 is Mo, id 20002, so clicking his name asks 3.20 for that id.
                    Assert.Equal("3.20 00004e22", server.Next("3.20"));
                }
            }
            finally
            {
                OtherInfoView.Instance.CloseView();
                BossView.Instance.CloseView();
            }
        }

        [Fact]
        public void TheDungeonMapShowsItsStagesStarsAndBoxesAndRefusesAStageAboveThePlayersLevel()
        {
            const string Page = "MiddleLayer/CopyView/pointView/panelMiddle/grid/11/pointContianer/";
            const string Boxes = "MiddleLayer/CopyView/pointView/panelTop/jiangli/box/";
            // An 8.1 reply sets stage 20001 to three stars and stage 20002 to one star, four in
            // all, with an empty second list.
            Receive(8, 1, b =>
            {
                PKeyValue.writeLoop(b, new List<PKeyValue> { new PKeyValue { key = 20001, val = 3 }, new PKeyValue { key = 20002, val = 1 } });
                PKeyValue.writeLoop(b, new List<PKeyValue>());
            });
            try
            {
                Singleton<CopyControl>.Instance.RunAndOpenCopy(20002, false);
                // Three frames let the map open and lay out its stage items before their labels
                // are read.
                for (int i = 0; i < 3; i++)
                {
                    PlayerLoop.RunFrame(1f / 30);
                }
                Assert.Equal(("Wolf Den", "Wolf King"), (Game.Label(Page + "20001/lvName"), Game.Label(Page + "20003/lvName")));
                Assert.True(Game.Active(Page + "20001/star/3") && Game.Active(Page + "20002/star/1") && !Game.Active(Page + "20002/star/2"));

                // The elite stages open once the first chapter's stages all have stars.
                Assert.False(Game.Active("MiddleLayer/CopyView/pointView/panelTop/buttons/btn_jy"));

                // Stage 20003 is open (20002 has a star) but needs level 40.
                Game.Do("click " + Page + "20003");
                // The stage is open but above the player's level, so only the message shows and no
                // detail window opens.
                Assert.Equal("Reach level 40 to enter", Game.Label("TopLayer/Message"));
                Assert.False(CopyDetailView.Instance.IsOpened);

                // Four stars of nine: the first box (3 stars) can be taken, the second (6) not yet.
                using (TestServer server = new TestServer())
                {
                    // Box 2 needs 6 stars, more than the 4 held, so its window reports not enough
                    // stars.
                    Game.Do("click " + Boxes + "2");
                    Assert.Equal("Not enough stars yet", Game.Label("MiddleLayer/CopyView/pointView/AllStarsRewardView/status"));
                    // Box 1 needs 3 stars, so clicking it sends request 8.3.
                    Game.Do("click " + Boxes + "1");
                    Assert.Equal("8.3 0000000b01", server.Next("8."));
                }
                // An 8.3 reply with result 0 for box 1 marks box 1 and leaves box 2 unmarked.
                Receive(8, 3, b => { proto_util.writeUByte(b, 0); proto_util.writeUInt(b, 11); proto_util.writeUByte(b, 1); });
                Assert.True(Game.Active(Boxes + "1/hightlight") && !Game.Active(Boxes + "2/hightlight"));
            }
            finally
            {
                CopyView.Instance.CloseView();
            }
        }
    }
}
