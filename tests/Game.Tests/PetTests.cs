/*
 * Drives the game client through its network handlers to check pet, monster, trap, buff, shield
 * and ping behaviour end to end. Each test builds binary message bodies with proto_util and hands
 * them to WorldTests.Receive as if the server had sent them. It then advances time with PlayerLoop
 * and reads the resulting state from MeVo, AppMap and the UI. Tests that must see what the client
 * sends open a TestServer and read its outgoing messages by command. The helpers share the game's
 * global state, so every test that touches the world calls CleanUp in a finally block, and the
 * constructor starts the game and logs in before each test.
 */
using System.Collections.Generic;
using System.IO;
using com.game;
using com.game.module.map;
using com.game.vo;
using com.u3d.bases.controller;
using com.u3d.bases.display.character;
using Com.Game.Module.Buff;
using Com.Game.Module.Trump;
using PCustomDataType;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The player's pet in the world (38.13 makes the active pet, 38.17 brings it), monsters and traps from the map's
    /// replies, hits (13.2), buffs (3.2), the pet's talents and the level-up effect. Each test ends
    /// on a fresh login without a pet, monster, buff or shield.
    /// </summary>
    public class PetTests
    {
        /// <summary>
        /// The player's own id: the target or attacker of type 2 in hits, and the key of his
        /// crystal shield.
        /// </summary>
        private const uint ME = 10001;
        /// <summary>
        /// Monster config id that Monster puts in every spawn message; the last test writes an id
        /// the tables lack in its place.
        /// </summary>
        private const uint MONSTER = 300001;
        private const string PET_BUTTON = "BaseLayer/BattleView/skill/trump";
        /// <summary>
        /// Child of the pet button that shows while the pet is dead; its "time" label holds the
        /// revival countdown.
        /// </summary>
        private const string DEAD = PET_BUTTON + "/dead";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a started game and
        /// a fresh login.
        /// </summary>
        public PetTests()
        {
            Game.Start();
            WorldTests.LogIn();
        }

        /// <summary>
        /// The pets in the fight (38.13) with pet 501 (Flame Fox, config 123 unless trumpId says) at
        /// hp HP (slots 1 and 3 open, and 2 with slot2), or with none, then the follow pet set
        /// (38.17): the active pet comes on the map.
        /// </summary>
        private static PetDisplay Summon(uint trumpId = 123, uint talent = 2001, bool none = false, uint hp = 100, bool slot2 = false)
        {
            // Skills go into slots 1 and 3, and slot 2 only with slot2, which the Hound and Moth
            // tests use to open a second effect.
            PTrump fox = new PTrump { id = 501, trumpId = trumpId, level = 7, talentSkill = talent };
            fox.skills.Add(new PPetSkill { id = 1, lvl = 2 });
            fox.skills.Add(new PPetSkill { id = 3, lvl = 1 });
            if (slot2)
            {
                fox.skills.Add(new PPetSkill { id = 2, lvl = 1 });
            }
            // The 38.13 body is a leading byte, the pet list, the HP value and one more uint, in
            // the order the handler reads them.
            MemoryStream body = new MemoryStream();
            proto_util.writeUByte(body, 0);
            // With none the list is empty, which is how CleanUp takes the pet away.
            PTrump.writeLoop(body, none ? new List<PTrump>() : new List<PTrump> { fox });
            proto_util.writeUInt(body, hp);
            proto_util.writeUInt(body, 1001);
            WorldTests.Receive(38, 13, body);
            // A fresh stream for 38.17; reusing the first would send the 38.13 bytes again.
            body = new MemoryStream();
            proto_util.writeUByte(body, 0);
            WorldTests.Receive(38, 17, body);
            // One frame lets the pet's display be built on the map before it is read; MyPetDisplay
            // is null when no pet came, as with an unknown config.
            PlayerLoop.RunFrame(1f / 30);
            return MeVo.instance.MyPetDisplay;
        }

        /// <summary>Monsters on the map (4.4): id, at (x, z), with 500 HP.</summary>
        private static void Monster(uint id, float x, float z)
        {
            MemoryStream body = new MemoryStream();
            // Count of monsters in the message, written as a short.
            proto_util.writeShort(body, 1);
            proto_util.writeUInt(body, id);
            proto_util.writeUInt(body, MONSTER);
            // Positions go as hundredths of a unit in an unsigned 16-bit field, so only 0 to
            // 655.35 fit; x = 10.5 is sent as 1050.
            proto_util.writeUShort(body, (ushort)(x * 100));
            proto_util.writeUShort(body, (ushort)(z * 100));
            // Every monster spawned here has 500 HP, which the damage checks count down from.
            proto_util.writeUInt(body, 500);
            WorldTests.Receive(4, 4, body);
        }

        /// <summary>A hit (13.2): attacker (1 monster, 2 player, 3 pet) hits target for hurt HP.</summary>
        internal static void Hit(byte attackerType, uint attacker, byte targetType, uint target, uint hurt)
        {
            MemoryStream body = new MemoryStream();
            // Tests pass attacker id 0 for the killing hits and for blows whose source does not
            // matter.
            proto_util.writeUByte(body, attackerType);
            proto_util.writeUInt(body, attacker);
            proto_util.writeUInt(body, 3001);
            proto_util.writeUByte(body, targetType);
            proto_util.writeUInt(body, target);
            // The target loses the hurt from its HP at once, stopping at zero as the death test
            // shows.
            proto_util.writeUInt(body, hurt);
            WorldTests.Receive(13, 2, body);
        }

        /// <summary>The player's buffs (3.2): each buff id for seconds, at level 1, running out by time.</summary>
        private static void Buffs(params uint[] ids)
        {
            List<PBuff> list = new List<PBuff>();
            foreach (uint id in ids)
            {
                // Type BUFF_LAST_TYPE_TIME with val 5 makes each buff run out after 5 s of game
                // time.
                list.Add(new PBuff { id = id, lvl = 1, type = (byte)BuffRemoveType.BUFF_LAST_TYPE_TIME, val = 5 });
            }
            // With no ids the list is empty, which CleanUp sends to clear the player's buffs.
            MemoryStream body = new MemoryStream();
            PBuff.writeLoop(body, list);
            WorldTests.Receive(3, 2, body);
        }

        /// <summary>The server puts a buff at level 1 on the pet 501 (13.14).</summary>
        private static void PetBuff(uint id)
        {
            MemoryStream body = new MemoryStream();
            // Pet 501 is the only pet Summon creates, so the buff always lands on it.
            proto_util.writeUInt(body, 501);
            proto_util.writeUInt(body, id);
            proto_util.writeUShort(body, 1);
            proto_util.writeUByte(body, 1);
            proto_util.writeUInt(body, 0);
            WorldTests.Receive(13, 14, body);
        }

        /// <summary>
        /// The pet goes first, then the buffs, and the fresh login last clears monsters, traps and
        /// the shield, so the next test starts clean even when an assertion failed midway.
        /// </summary>
        private static void CleanUp()
        {
            Summon(none: true);
            Buffs();
            WorldTests.LogIn();
        }

        /// <summary>
        /// World position of the display's GameObject, so the checks see where Unity placed it.
        /// </summary>
        private static Vector3 Position(com.u3d.bases.display.BaseDisplay display)
        {
            return display.GoBase.transform.position;
        }

        [Fact]
        public void TheActivePetStandsBesideThePlayerFollowsHisWalkAndIsPutBackBesideHimPastEightUnits()
        {
            try
            {
                PetDisplay pet = Summon();
                // On summon the pet appears at a fixed spot next to the player.
                Assert.Equal(new Vector3(1.5f, 0, 3.5f), Position(pet));
                // The pet's data has to point back at the player's own MeVo instance.
                Assert.Same(MeVo.instance, pet.GetMeVoByType<TrumpVo>().MasterVo);

                MemoryStream body = new MemoryStream();
                proto_util.writeUInt(body, ME);
                // Path points are in hundredths: the player walks via (5, 2.5) to (8, 5), and 4 s
                // at 30 frames a second is enough to arrive.
                PPath.writeLoop(body, new List<PPath> { new PPath { x = 500, y = 250 }, new PPath { x = 800, y = 500 } });
                WorldTests.Receive(4, 2, body);
                PlayerLoop.Run(4f, 1f / 30);
                Assert.Equal(new Vector3(8, 0, 5), Position(AppMap.Instance.me));
                // While following, the pet must never be further than MAX_DISTANCE from the
                // player.
                Assert.InRange((Position(pet) - Position(AppMap.Instance.me)).magnitude, 0f, PetAiController.MAX_DISTANCE);

                // Player at (1, 8.5) and pet at (11, 1) are sqrt(10² + 7.5²) = 12.5 units apart,
                // past the eight-unit limit, so one frame has to put the pet back within a unit.
                AppMap.Instance.me.Pos(1f, 8.5f);
                pet.Pos(11f, 1f);
                PlayerLoop.RunFrame(1f / 30);
                Assert.InRange((Position(pet) - Position(AppMap.Instance.me)).magnitude, 0f, 1f);
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void ThePetGoesForWhoeverHitItsMasterThenWhoeverHitItThenWhomItsMasterHit()
        {
            try
            {
                PetDisplay pet = Summon();
                Monster(9001, 10f, 8f);
                Monster(9002, 10.5f, 7f);
                Monster(9003, 11f, 8f);
                // Three provocations at once: the master hits 9001, 9002 hits the pet, 9003 hits
                // the master.
                Hit(2, ME, 1, 9001, 10);
                Hit(1, 9002, 3, 501, 10);
                Hit(1, 9003, 2, ME, 10);
                PetAiController ai = pet.GoBase.GetComponent<PetAiController>();
                List<uint> targets = new List<uint>();
                // Each round reads the pet's target after one frame, then kills that monster with
                // 1000 hurt, more than its 500 HP, so the next priority takes over.
                foreach (uint killed in new uint[] { 9003, 9002, 9001 })
                {
                    PlayerLoop.RunFrame(1f / 30);
                    targets.Add(ai._currentTarget.GetVo().Id);
                    Hit(1, 0, 1, killed, 1000);
                }
                Assert.Equal(new List<uint> { 9003, 9002, 9001 }, targets);
                // Only one hit each reached the player and the pet: 900 − 10 = 890 and 100 − 10 =
                // 90.
                Assert.Equal((890u, 90u), (MeVo.instance.CurHp, pet.GetMeVoByType<TrumpVo>().CurHp));
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void ThePetUsesItsSkillOnAMonsterInReachAndHitsLowerTheMonstersHpUntilItDies()
        {
            try
            {
                PetDisplay pet = Summon();
                // One unit from the pet's summon spot at (1.5, 3.5), so the monster is within
                // skill reach at once.
                Monster(9001, 2.5f, 3.5f);
                // The monster hitting the master makes it the pet's target.
                Hit(1, 9001, 2, ME, 10);
                PlayerLoop.RunFrame(1f / 30);
                // The highest open slot in reach goes first: slot 3 (skill 3003, a 5 s cool-down).
                Assert.Equal(new uint[] { 3001, 3002, 3003, 2001 }, pet.Controller.SkillController.LearnedSkillList);
                // Index 2 of LeftCdTimes is slot 3, so its 5 s cool-down shows which skill was
                // just used.
                Assert.Equal(5f, pet.Controller.SkillController.LeftCdTimes[2], 1);

                MonsterDisplay monster = AppMap.Instance.GetMonster("9001");
                // 500 − 120 = 380, and the health label must follow at once.
                Hit(3, 501, 1, 9001, 120);
                Assert.Equal(380u, monster.MonsterVo.CurHp);
                Assert.Equal("380/500", monster.Controller.GoHealth.GetComponent<UILabel>().text);
                // 400 is more than the 380 left; the HP stops at 0 and the death state follows on
                // the next frame.
                Hit(3, 501, 1, 9001, 400);
                PlayerLoop.RunFrame(1f / 30);
                Assert.Equal((0u, ActionState.DEATH), (monster.MonsterVo.CurHp, monster.Controller.ACTControler.State));
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void TheOwnPetSaysItsCityLineInItsBubbleForAWhile()
        {
            try
            {
                PetDisplay pet = Summon();
                // The bubble is filled on a frame after the summon.
                PlayerLoop.RunFrame(1f / 30);
                GameObject bubble = pet.Controller.GoBossMsg;
                Assert.True(bubble.activeSelf);
                Assert.Equal("What a fine city!", bubble.GetComponent<UILabel>().text);
                // After 3.5 s the bubble has to be hidden again.
                PlayerLoop.Run(3.5f);
                Assert.False(bubble.activeSelf);
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void TheWolfsHealingHowlHealsItsMasterOnceAnIntervalNotOnEveryTickUpToHisFullHp()
        {
            try
            {
                // The Frost Wolf's slot 3 skill (3004, open) has special effect 30: 30 HP to its
                // master every 2 s. Of the checks a second apart, every second one heals.
                Summon(trumpId: 124);
                // From the login's 900 HP, 5.5 s brings three heals of 30, to 990.
                PlayerLoop.Run(5.5f, 1f / 30);
                Assert.Equal(990u, MeVo.instance.CurHp);
                // Two more seconds bring one more heal, capped at the 1000 maximum instead of
                // reaching 1020.
                PlayerLoop.Run(2f, 1f / 30);
                Assert.Equal(1000u, MeVo.instance.CurHp);
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void TheHoundsBiteHealsItAndTheHitsOnItAreGivenBackByItsShieldAndReflectedOnTheBoar()
        {
            try
            {
                // The Thorn Hound (125): Blood Bite (13, half the hurt it does), Bramble Guard (16, a
                // shield giving back up to 40 HP of a hit) and Thorn Hide (23, half the hurt back).
                TrumpVo vo = Summon(trumpId: 125, hp: 90, slot2: true).GetMeVoByType<TrumpVo>();
                Monster(9001, 5f, 4f);
                MonsterVo boar = AppMap.Instance.GetMonster("9001").MonsterVo;
                // Of the boar's 60 hurt the shield gives back 40, so the pet goes 90 → 70, and
                // half of 60 is reflected: the boar goes 500 → 470.
                Hit(1, 9001, 3, 501, 60);
                Assert.Equal((70u, 470u), (vo.CurHp, boar.CurHp));
                // The pet's 40-hurt bite takes the boar to 430 and heals the pet by half of it,
                // 20, back to 90.
                Hit(3, 501, 1, 9001, 40);
                Assert.Equal((90u, 430u), (vo.CurHp, boar.CurHp));
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void TheMothsStingPutsTheBoarToSleepUntilAHitWakesItAndTheWakingComesBeforeTheNextSting()
        {
            try
            {
                // The Dream Moth (126): Drowsy Sting (12) puts sleep (buff 100007) on whom it hits.
                Summon(trumpId: 126);
                Monster(9001, 5f, 4f);
                MonsterDisplay boar = AppMap.Instance.GetMonster("9001");
                // The sting takes 20 HP (500 → 480) and puts the sleep buff on; its mark shows as
                // a child named after the buff id.
                Hit(3, 501, 1, 9001, 20);
                Assert.True(boar.MonsterVo.isSleep());
                Assert.NotNull(boar.Controller.transform.Find("buff_100007"));
                // A hit from a player out of sight wakes it; the moth's sting wakes it and puts it back.
                Hit(2, 20001, 1, 9001, 50);
                Assert.Equal((false, 430u), (boar.MonsterVo.isSleep(), boar.MonsterVo.CurHp));
                Hit(3, 501, 1, 9001, 20);
                Assert.True(boar.MonsterVo.isSleep());
                // A sting on the sleeping boar wakes it and puts it back in the same frame: its mark stays.
                Hit(3, 501, 1, 9001, 20);
                // The frame lets buff marks update; waking and sleeping again in one hit must
                // leave the mark in place.
                PlayerLoop.RunFrame(1f / 30);
                Assert.True(boar.MonsterVo.isSleep());
                Assert.NotNull(boar.Controller.transform.Find("buff_100007"));
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void AHitOnTheMothsMistVeilOpensItsDodgeWindowAndTheNextHitsMissUntilItsChargesAreSpent()
        {
            try
            {
                // The Dream Moth's second slot, Mist Veil (effect 19): buff 200003 (5 s) and two dodges on a hit, always.
                PetDisplay pet = Summon(trumpId: 126, slot2: true);
                TrumpVo vo = pet.GetMeVoByType<TrumpVo>();
                Monster(9001, 5f, 4f);
                // The first hit lands (100 → 90) and opens the dodge window with its buff mark.
                Hit(1, 9001, 3, 501, 10);
                Assert.Equal(90u, vo.CurHp);
                Assert.NotNull(pet.Controller.transform.Find("buff_200003"));
                // These two hits spend both charges, so the HP stays at 90.
                Hit(1, 9001, 3, 501, 10);
                Hit(1, 9001, 3, 501, 10);
                Assert.Equal(90u, vo.CurHp);
                // With the charges spent, the mark goes on the next frame although its 5 s have
                // not run out.
                PlayerLoop.RunFrame(1f / 30);
                Assert.Null(pet.Controller.transform.Find("buff_200003"));
                // A hit after the window lands again: 90 → 80.
                Hit(1, 9001, 3, 501, 10);
                Assert.Equal(80u, vo.CurHp);
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void ThePercentBonusOfEffect24ReachesTheDamage()
        {
            // A bare TrumpVo and MonsterVo, off the map, so only the special-effect table decides
            // the result.
            TrumpVo vo = new TrumpVo();
            // intArg1 2500 works out as a 25 % bonus: 1000 + 1000 × 2500 / 10000 = 1250.
            vo.trumpSpecialEffects[24] = new List<TrumpSpecialEffectVo> { new TrumpSpecialEffectVo { intArg1 = 2500 } };
            Assert.Equal(1250, TrumpTalentSkillController.CheckAddDamage(vo, new MonsterVo(), 1000));
        }

        [Fact]
        public void ABuffFromTheServerShowsOnThePlayerHealsEverySecondAndRunsOut()
        {
            try
            {
                Buffs(200002);
                Transform me = AppMap.Instance.me.GoBase.transform;
                Assert.NotNull(me.Find("buff_200002"));
                // One tick within 1.2 s: 900 + 50 = 950.
                PlayerLoop.Run(1.2f, 1f / 30);
                Assert.Equal(950u, MeVo.instance.CurHp);
                // By 5.7 s the heals are capped at 1000 and the 5 s buff has run out.
                PlayerLoop.Run(4.5f, 1f / 30);
                Assert.Equal(1000u, MeVo.instance.CurHp);
                Assert.Empty(MeVo.instance.MeBuff);
                // The buff mark goes a frame after the buff leaves MeBuff.
                PlayerLoop.RunFrame(1f / 30);
                Assert.Null(me.Find("buff_200002"));

                // The same buff put on the wounded pet (13.14) heals the pet, not the player.
                TrumpVo pet = Summon(hp: 50).GetMeVoByType<TrumpVo>();
                // Set below full, so a heal going to the player instead of the pet would show.
                MeVo.instance.CurHp = 900;
                PetBuff(200002);
                // One tick of 50 brings the pet to its full 100, and the player stays at 900.
                PlayerLoop.Run(1.2f, 1f / 30);
                Assert.Equal((100u, 900u), (pet.CurHp, MeVo.instance.CurHp));
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void ABuffTheServerPutsOnThePetLowersItsAttackWhileItLasts()
        {
            try
            {
                TrumpVo vo = Summon().GetMeVoByType<TrumpVo>();
                PetBuff(200001);
                // The pet's attack of 40 drops to 36 while buff 200001 lasts.
                Assert.Equal(36u, vo.Att);
                // After 5.5 s the buff has run out, the attack is back to 40 and the buff list is
                // empty.
                PlayerLoop.Run(5.5f);
                Assert.Equal(40u, vo.Att);
                Assert.Empty(vo.MeBuff);
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void TheCrystalShieldTalentAbsorbsHitsNearThePlayerUntilItRunsOutAndLeavesWithTheMap()
        {
            try
            {
                // Talent 2002 is the skill the pet button requests.
                PetDisplay pet = Summon(talent: 2002);
                using (TestServer server = new TestServer())
                {
                    // The fight controls' pet button: the talent's skill request (pet 501, skill 2002).
                    Game.Do("click " + PET_BUTTON);
                    // The request is read from the TestServer before it closes at the end of the
                    // using block.
                    Assert.StartsWith("13.1 03000001f5000007d2", server.Next("13.1"));
                }
                // The shield is keyed by the player's id and holds up to 500 HP.
                CrystalShieldItem shield = CrystalShieldMgr.instance.getItem(ME);
                Assert.Equal(500u, shield.MaxHp);
                // The shield takes the whole 100 hurt, so the player's HP stays at 900.
                Hit(1, 0, 2, ME, 100);
                Assert.Equal(900u, MeVo.instance.CurHp);
                // The shields are looked at every 0.5 s: this one is gone at the first look past its 3 s.
                PlayerLoop.Run(4f);
                // 4 s covers the look at 3.5 s, the first past the shield's 3 s.
                Assert.Null(CrystalShieldMgr.instance.getItem(ME));
                Hit(1, 0, 2, ME, 100);
                // Without the shield the same hit lands: 900 → 800.
                Assert.Equal(800u, MeVo.instance.CurHp);

                // A second use of the talent leaves an effect object named "30001" in the scene.
                Game.Do("click " + PET_BUTTON);
                GameObject effect = GameObject.Find("30001");
                Assert.NotNull(effect);
                // The new login must remove both the shield and its effect.
                WorldTests.LogIn();
                PlayerLoop.RunFrame(1f / 30);
                Assert.Null(CrystalShieldMgr.instance.getItem(ME));
                // Unity's overloaded == reports a destroyed object as null while the C# reference
                // is still set, which Assert.Null would not see.
                Assert.True(effect == null);
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void AKilledPetMasksThePetButtonCountsItsRevivalDownAndStandsAgainButNotOnAMapWithoutRevival()
        {
            try
            {
                using (TestServer server = new TestServer())
                {
                    PetDisplay pet = Summon();
                    TrumpVo vo = pet.GetMeVoByType<TrumpVo>();
                    // 100 hurt kills the pet summoned at 100 HP.
                    Hit(1, 0, 3, 501, 100);
                    PlayerLoop.RunFrame(1f / 30);
                    // The dead mask shows with the 5 s countdown.
                    Assert.Equal((true, "5"), (Game.Active(DEAD), Game.Label(DEAD + "/time")));
                    Assert.Equal(ActionState.DEATH, pet.Controller.ACTControler.State);
                    // A dead pet's button does nothing.
                    server.Next("4.3");
                    Game.Do("click " + PET_BUTTON);
                    Assert.True(server.None());
                    PlayerLoop.Run(2.2f, 1f / 30);
                    // 5 − 2.2 leaves 2.8 s, shown rounded up as 3.
                    Assert.Equal("3", Game.Label(DEAD + "/time"));
                    // Map 1001 revives a pet after 5 s (pet_revive): it stands with full HP.
                    PlayerLoop.Run(3f, 1f / 30);
                    // Full HP means CurHp equals vo.Hp, the pet's maximum.
                    Assert.Equal((false, vo.Hp, ActionState.STAND), (Game.Active(DEAD), vo.CurHp, pet.Controller.ACTControler.State));
                    Assert.Equal("38.19 000001f5", server.Next("38.19"));
                    // The 38.18 body is the pet's HP as eight hex digits, so it is built from
                    // vo.Hp rather than written out.
                    Assert.Equal("38.18 " + vo.Hp.ToString("x8"), server.Next("38.18"));

                    // A map whose pet_revive is 0 (dungeon 20001) keeps it dead.
                    MeVo.instance.mapId = 20001;
                    Hit(1, 0, 3, 501, 500);
                    // 6 s is past map 1001's 5 s revival time, and no revival message may go out.
                    PlayerLoop.Run(6f);
                    Assert.Equal((true, "", 0u), (Game.Active(DEAD), Game.Label(DEAD + "/time"), vo.CurHp));
                    Assert.True(server.None());
                }
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void ThePingSquaresFollowTheServersDelay()
        {
            using (TestServer server = new TestServer())
            {
                // Summoned inside the using block, so the pet button's request reaches the server.
                Summon();
                // The try sits inside the using, so CleanUp runs while the TestServer is still
                // open.
                try
                {
                    Game.Do("click " + PET_BUTTON);
                    server.Next("13.1");
                    // Waiting 150 ms before the reply makes the measured delay at least 0.15 s,
                    // inside the 100 to 300 ms band.
                    System.Threading.Thread.Sleep(150);
                    server.Send(99, 1);
                    // The reader thread measures the delay as the reply comes in; the squares are drawn from it after.
                    System.Threading.SpinWait.SpinUntil(() => AppNet.gameNet.lastDelay >= 0.15f, 5000);
                    // 1.1 s of frames gives the ping view time to redraw from the new delay.
                    PlayerLoop.Run(1.1f);
                    // 100 to 300 ms: two yellow squares, two grey.
                    Color yellow = new Color(230f / 255, 1f, 0), grey = new Color(68f / 255, 68f / 255, 68f / 255, 1f);
                    Assert.Equal(new[] { yellow, yellow, grey, grey }, System.Array.ConvertAll(new[] { 1, 2, 3, 4 },
                        i => Commands.Find("BaseLayer/PingView/an/fk" + i).GetComponent<UISprite>().color));
                }
                finally
                {
                    CleanUp();
                }
            }
        }

        [Fact]
        public void AMonsterATrapAndALevelUpFromTheServerShowOnTheMap()
        {
            try
            {
                // Monster 9001 spawns with config MONSTER, whose name is Wild Boar.
                Monster(9001, 10f, 7.5f);
                MemoryStream body = new MemoryStream();
                // The 4.5 body: one trap, id 7001, config 1, at (400, 700) hundredths, that is (4,
                // 7).
                proto_util.writeShort(body, 1);
                proto_util.writeUInt(body, 7001);
                proto_util.writeUInt(body, 1);
                proto_util.writeUShort(body, 400);
                proto_util.writeUShort(body, 700);
                WorldTests.Receive(4, 5, body);
                body = new MemoryStream();
                // Level 13 as an unsigned short.
                proto_util.writeUShort(body, 13);
                WorldTests.Receive(3, 5, body);

                Assert.Equal("Wild Boar", AppMap.Instance.GetMonster("9001").MonsterVo.Name);
                Assert.Equal(new Vector3(4, 0, 7), Position(AppMap.Instance.trapList[0]));
                Assert.Equal(13, MeVo.instance.Level);
                Assert.True(Game.Active("TopUILabyer/LevelUp"));
                // The trap's effect object 40001 has to be attached by 0.6 s.
                PlayerLoop.Run(0.6f);
                Assert.NotNull(AppMap.Instance.trapList[0].GoBase.transform.Find("40001"));
                // By 3.6 s in all the level-up banner has to be gone.
                PlayerLoop.Run(3f);
                Assert.False(Game.Active("TopUILabyer/LevelUp"));
            }
            finally
            {
                CleanUp();
            }
        }

        [Fact]
        public void APetMonsterOrBuffTheTablesLackIsLeftOutAndChangesNothing()
        {
            try
            {
                // Config 999 is in no table, so no pet display is made and petList stays empty.
                Assert.Null(Summon(trumpId: 999));
                Assert.Empty(AppMap.Instance.petList);

                MemoryStream body = new MemoryStream();
                proto_util.writeShort(body, 1);
                proto_util.writeUInt(body, 9001);
                // Monster config 777 is unknown to the tables, so the spawn is dropped.
                proto_util.writeUInt(body, 777);
                proto_util.writeUShort(body, 300);
                proto_util.writeUShort(body, 300);
                proto_util.writeUInt(body, 500);
                WorldTests.Receive(4, 4, body);
                Assert.Empty(AppMap.Instance.monsterList);

                // Buff 999999 is unknown: over 6 s the HP stays at the login's 900 and MeBuff
                // stays empty.
                Buffs(999999);
                PlayerLoop.Run(6f);
                Assert.Equal(900u, MeVo.instance.CurHp);
                Assert.Empty(MeVo.instance.MeBuff);
            }
            finally
            {
                CleanUp();
            }
        }
    }
}
