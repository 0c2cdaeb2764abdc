/*
 * Drives the game through its own network path: each test builds a reply body with the proto_util
 * writers and PPath helpers, and Receive prefixes the frame and message bytes and hands the packet
 * to AppNet.main.Dispatch. Then PlayerLoop advances time in frames, and the tests check MeVo, the
 * player's map object and its action state. Every test starts the game in the constructor, and
 * most first call LogIn, which TrumpTests also uses, so the player exists on map 1001 before
 * anything else is sent.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using com.game;
using com.game.manager;
using com.game.module.login;
using com.game.module.fight.data;
using com.game.module.map;
using com.game.vo;
using com.net;
using com.u3d.bases.display.controler;
using PCustomDataType;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WorldTests
    {
        /// <summary>
        /// Role id used in the login reply and in the path and stat replies, so they target the
        /// logged-in player.
        /// </summary>
        private const uint ME = 10001;

        public WorldTests()
        {
            Game.Start();
        }

        /// <summary>A reply packet as the server sends it: frame, msg, then the body.</summary>
        internal static void Receive(byte frame, byte msg, MemoryStream body)
        {
            // Packet layout is one frame byte, one message byte, then the body bytes in the order
            // they were written.
            List<byte> packet = new List<byte> { frame, msg };
            packet.AddRange(body.ToArray());
            AppNet.main.Dispatch(new NetData(packet.ToArray()));
        }

        /// <summary>The login reply for role ME on map 1001 at (2.50, 2.50), with hp 900/1000, made at regTime, in guild guildId.</summary>
        internal static void LogIn(byte code = 0, int regTime = 1700000000, uint guildId = 0)
        {
            MemoryStream body = new MemoryStream();
            // Result code: 0 is a successful login, and a non-zero code leaves the player
            // unchanged.
            proto_util.writeUByte(body, code);
            proto_util.writeUInt(body, ME);
            proto_util.writeString(body, "Hero");
            proto_util.writeUByte(body, 1);
            proto_util.writeUByte(body, 1);
            proto_util.writeUShort(body, 12);
            proto_util.writeUInt(body, 1001);
            // Positions go over the wire in hundredths of a unit, so 250 and 250 put the player at
            // x 2.5, z 2.5.
            proto_util.writeUShort(body, 250);
            proto_util.writeUShort(body, 250);
            proto_util.writeUInt(body, 5000);
            proto_util.writeUInt(body, 100);
            // Only the listed attributes are set; the rest keep PBaseAttr's defaults.
            new PBaseAttr { hpCur = 900, hpFull = 1000, att = 120, speed = 3888 }.write(body);
            proto_util.writeUInt(body, (uint)regTime);
            proto_util.writeUInt(body, guildId);
            Receive(1, 1, body);
            // The mall, made on the first entry into the world, asks its offers under the waiting
            // overlay; no server answers it here.
            Com.Game.Module.Waiting.WaitingView.Instance.CloseView();
            // Advances the game by one 1/30 s frame before the caller checks anything.
            PlayerLoop.RunFrame(1f / 30);
        }

        private static Vector3 MePosition
        {
            // World position of the player's game object, with wire x and y mapped to x and z.
            get { return AppMap.Instance.me.GoBase.transform.position; }
        }

        [Fact]
        public void TheLoginReplyFillsMeVoAndPutsThePlayerOnTheMapStanding()
        {
            LogIn();
            MeVo me = MeVo.instance;
            Assert.Equal((ME, "Hero", 1, 12, 1001u, 5000u), (me.Id, me.Name, (int)me.job, me.Level, me.mapId, me.gold));
            Assert.Equal((900u, 1000u, 120u), (me.CurHp, me.Hp, me.Att));
            Assert.False(LoginView.Instance.IsOpened);
            Assert.Same(me, AppMap.Instance.me.GetVo());
            Assert.Equal(new Vector3(2.5f, 0, 2.5f), MePosition);
            Assert.Equal(ActionState.STAND, AppMap.Instance.me.Controller.ACTControler.State);
        }

        [Fact]
        public void AServerPathWalksThePlayerPointByPointRunningAndHeStandsOnArrival()
        {
            LogIn();
            MemoryStream body = new MemoryStream();
            proto_util.writeUInt(body, ME);
            // The points (500,250), (500,500) and (800,500) become (5, 2.5), (5, 5) and (8, 5) in
            // world units.
            PPath.writeLoop(body, new List<PPath> { new PPath { x = 500, y = 250 }, new PPath { x = 500, y = 500 }, new PPath { x = 800, y = 500 } });
            Receive(4, 2, body);

            ActionMgr action = AppMap.Instance.me.Controller.ACTControler;
            List<Vector3> seen = new List<Vector3>();
            // Stops after at most 120 frames, which is 4 s at 30 frames a second, or on the first
            // frame after the first in which the player is no longer walking.
            for (int frame = 0; frame < 120 && (seen.Count == 0 || action.State == ActionState.WALK); frame++)
            {
                PlayerLoop.RunFrame(1f / 30);
                seen.Add(MePosition);
                if (frame == 0)
                {
                    Assert.Equal(ActionState.WALK, action.State);
                }
            }
            // Along x to (5, 2.5), then along z to (5, 5), then along x to (8, 5), and it stands there.
            Assert.Contains(seen, p => (p - new Vector3(5, 0, 2.5f)).magnitude < 0.01f);
            // A sample on the second leg, with x already at 5 and z strictly between the two ends,
            // shows the player turns at each point rather than cutting straight to the last one.
            Assert.Contains(seen, p => p.x > 4.99f && p.z > 2.6f && p.z < 4.9f);
            Assert.Equal(new Vector3(8, 0, 5), MePosition);
            Assert.Equal(ActionState.STAND, action.State);
        }

        [Fact]
        public void SettingAPathLeavesTheCallersListAsItWas()
        {
            LogIn();
            List<PPath> path = new List<PPath> { new PPath { x = 300, y = 250 }, new PPath { x = 300, y = 300 }, new PPath { x = 350, y = 300 } };
            ((ActionControler)AppMap.Instance.me.Controller).SetMovePath(path);
            // The controller has to work without removing points from the list it is given.
            Assert.Equal(3, path.Count);
            PlayerLoop.Run(3f, 1f / 30);
            // After 3 s the player rests on the last point (350,300), which is (3.5, 3).
            Assert.Equal(new Vector3(3.5f, 0, 3), MePosition);
        }

        [Fact]
        public void AStatReplySetsThePlayersStatsAndOneForAnUnknownRoleChangesNothing()
        {
            LogIn();
            MemoryStream body = new MemoryStream();
            proto_util.writeUInt(body, ME);
            proto_util.writeShort(body, 2);
            proto_util.writeUByte(body, PlayerBattleAttribute.CURHP);
            proto_util.writeUInt(body, 450);
            proto_util.writeUByte(body, PlayerBattleAttribute.DODGE);
            // The unchecked cast writes -20 as its two's-complement uint, and Dodge reads it back
            // as the signed -20.
            proto_util.writeUInt(body, unchecked((uint)-20));
            Receive(3, 10, body);
            Assert.Equal((450u, -20), (MeVo.instance.CurHp, MeVo.instance.Dodge));

            body = new MemoryStream();
            // Role 777 is not the logged-in player, so its hp update must not reach MeVo.
            proto_util.writeUInt(body, 777);
            proto_util.writeShort(body, 1);
            proto_util.writeUByte(body, PlayerBattleAttribute.CURHP);
            proto_util.writeUInt(body, 1);
            Receive(3, 10, body);
            Assert.Equal(450u, MeVo.instance.CurHp);
        }

        [Fact]
        public void AFailedLoginLeavesThePlayerAsHeWas()
        {
            LogIn();
            MeVo.instance.Name = "Before";
            // Code 3 is a failed login, so the name set just before survives.
            LogIn(3);
            Assert.Equal("Before", MeVo.instance.Name);
        }

        [Fact]
        public void ATamperedStatIsCaughtAndQuitsTheGameButANormalSetIsNot()
        {
            PlayerVo role = new PlayerVo();
            role.Hp = 5000;
            role.Def = 70;
            Assert.Equal(5000u, role.Hp);
            PlayerLoop.Run(2.5f);
            Assert.False(Application.quitRequested);

            // Reflection writes the backing field directly, past the Hp setter. The getter then
            // reports 1, while Def keeps 70.
            typeof(BaseRoleVo).GetField("_hp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(role, 99999u);
            Assert.Equal(1u, role.Hp);
            Assert.Equal(70u, role.Def);
            PlayerLoop.Run(1f);
            Assert.False(Application.quitRequested);
            // The tamper leads to a quit only between 1 and 2.5 seconds after it, whereas the
            // normal sets ran 2.5 s with no quit.
            PlayerLoop.Run(1.5f);
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void ATableRowIsReadByIdAndAnUnknownIdGivesNone()
        {
            Assert.Equal("Jade City", BaseDataMgr.instance.GetMapVo(1001).name);
            Assert.Equal(1, BaseDataMgr.instance.GetMapVo(1001).syn);
            // An id with no row gives null rather than throwing.
            Assert.Null(BaseDataMgr.instance.GetMapVo(4242));
        }

        [Fact]
        public void TheJoystickStepsOneTileAheadAndABlockedTileStopsIt()
        {
            LogIn();
            ActionControler controler = (ActionControler)AppMap.Instance.me.Controller;
            // An angle of 90 moves the player along +x.
            controler.MoveByAngle(90);
            PlayerLoop.Run(0.5f, 1f / 30);
            Assert.Equal(2.5f + 0.62225395f, MePosition.x, 3);

            // Tile row z = 0 is the map's wall: facing it from the edge leaves the player in place.
            AppMap.Instance.me.Pos(3f, 0.7f);
            controler.MoveByAngle(-180);
            PlayerLoop.Run(0.5f, 1f / 30);
            // After half a second of pushing, the position is exactly where Pos put it.
            Assert.Equal(new Vector3(3f, 0, 0.7f), MePosition);
            // Direct queries on map 1001's grid: (8.5, 3) cannot be walked, and (2.5, 6.5) is
            // marked half transparent.
            Assert.False(AppMap.Instance.mapParser.isCanMove(8.5f, 3f));
            Assert.True(AppMap.Instance.mapParser.isHalf_Transparent(2.5f, 6.5f));
        }
    }
}
