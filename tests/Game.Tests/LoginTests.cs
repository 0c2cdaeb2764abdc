/*
 * Drives the login screen through the shared game and checks what the player sees and sends. For
 * each test the constructor starts the game once, loads the server list and reopens the login view
 * if it was closed. One test pages through the server picker and picks a server. Another plants an
 * unknown id in a slot and checks the click picks nothing. A third points the login screen at a
 * local listener, types an account, presses enter and checks the first 20 bytes the client sends.
 */
using System.Net;
using System.Net.Sockets;
using com.game.module.login;
using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// Root of the server picker's widgets; the tab paths ("left/Grid/n") and slot paths
        /// ("severList/n", "firstList/n") are built from it.
        /// </summary>
        private const string List = "MiddleLayer/ServerListView/";

        public LoginTests()
        {
            Game.Start();
            // xUnit makes a new instance for every test, so this constructor runs before each one;
            // Game.Start acts only the first time.
            SelectServerMode.Instance.LoadServerList();
            // The world tests may have logged in already, which closes the login screen.
            if (!LoginView.Instance.IsOpened)
            {
                LoginView.Instance.OpenView();
                // One frame after opening, as Game.Do runs one after each command.
                UnityEngine.PlayerLoop.RunFrame(1f / 30);
            }
        }

        [Fact]
        public void ServerListPagesTwelveServersATabAndChoosingOneShowsItOnTheLoginScreen()
        {
            Assert.True(LoginView.Instance.IsOpened);
            Game.Do("click MiddleLayer/LoginView/server");
            Assert.True(SelectServerView.Instance.IsOpened);

            // 14 servers, newest first: page 0 holds ids 14..3, page 1 ids 2..1.
            Assert.Equal("3-14 zones", Game.Label(List + "left/Grid/0/name"));
            Assert.Equal("1-2 zones", Game.Label(List + "left/Grid/1/name"));
            // Slots count from 0 in page order, so slot 0 holds id 14 and slot 11, the twelfth,
            // holds id 3.
            Assert.Equal("14", Game.Label(List + "severList/0/id"));
            Assert.Equal("3", Game.Label(List + "severList/11/id"));
            // Slot 9 holds id 14 - 9 = 5; its state text is wrapped in an NGUI colour tag.
            Assert.Equal("[a3a3a3]Maintenance[-]", Game.Label(List + "severList/9/state"));
            Assert.Equal("13", Game.Label(List + "firstList/1/id"));

            Game.Do("click " + List + "left/Grid/1");
            Assert.Equal("2", Game.Label(List + "severList/0/id"));
            Assert.Equal("1", Game.Label(List + "severList/1/id"));
            // Page 1 has only two servers, so the third slot is inactive; Game.Active is also
            // false for a path that is not found.
            Assert.False(Game.Active(List + "severList/2"));

            // Slot 1 on page 1 is id 1: choosing it closes the picker, sets Info to that server
            // and shows its coloured name on the login screen.
            Game.Do("click " + List + "severList/1");
            Assert.False(SelectServerView.Instance.IsOpened);
            Assert.Equal(1, LoginView.Instance.Info.Id);
            Assert.Equal("[03cc04]1 zone Azure Peak[-]", Game.Label("MiddleLayer/LoginView/server/name"));
        }

        [Fact]
        public void ASlotWhoseServerIsUnknownChoosesNothing()
        {
            // Makes sure no server has id 999, so the planted id below is surely unknown.
            Assert.Null(SelectServerMode.Instance.GetServerInfoByServerId(999));
            Game.Do("click MiddleLayer/LoginView/server");
            ServerInfo before = LoginView.Instance.Info;
            UnityEngine.GameObject slot = Commands.Find(List + "severList/0");
            // Only the slot's id label is changed; the checks below expect the click to find no
            // server for 999.
            NGUITools.FindInChild<UILabel>(slot, "id").text = "999";

            Game.Do("click " + List + "severList/0");
            Assert.True(SelectServerView.Instance.IsOpened);
            // Assert.Same checks reference identity, so even an equal but new ServerInfo would
            // fail.
            Assert.Same(before, LoginView.Instance.Info);
            Game.Do("click " + List + "btn_close");
            Assert.False(SelectServerView.Instance.IsOpened);
        }

        [Fact]
        public void EnterConnectsToTheChosenServerAndSendsTheLoginWithTheTypedAccount()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint and
            // written into the server node.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            XMLNode node = new XMLParser().Parse("<server id='7' name='Local' ip='127.0.0.1' port='"
                + ((IPEndPoint)listener.LocalEndpoint).Port + "' state='5' state_desc='' open_time='0'/>").GetNodeList("server")[0];
            LoginView.Instance.Info = new ServerInfo(node);

            Game.Do("type MiddleLayer/LoginView/account hero01");
            Game.Do("click MiddleLayer/LoginView/btn_enter");

            // The listener is already started, so the client's connection waits in its backlog
            // until it is accepted here.
            System.Threading.Tasks.Task<TcpClient> accepted = listener.AcceptTcpClientAsync();
            Assert.True(accepted.Wait(5000), "the client did not connect");
            using (TcpClient server = accepted.Result)
            {
                server.ReceiveTimeout = 5000;
                byte[] packet = new byte[20];
                int got = 0;
                // A stream Read can return fewer bytes than asked for, so reading goes on until
                // all 20 are in.
                while (got < packet.Length)
                {
                    got += server.GetStream().Read(packet, got, packet.Length - got);
                }
                // size 8+10, hash, sequence, then 1.1 with u16-length "hero01" and u16 server 7.
                Assert.Equal(new byte[] { 0, 18 }, packet[0..2]);
                // Bytes 2 to 7 are skipped; the 12 body bytes are 2 for 1.1, 2 for the length 6, 6
                // for "hero01" and 2 for server 7.
                Assert.Equal(new byte[] { 1, 1, 0, 6, (byte)'h', (byte)'e', (byte)'r', (byte)'o', (byte)'0', (byte)'1', 0, 7 }, packet[8..20]);
            }
            listener.Stop();
            // After sending, the login view and the login mode hold the server id and name from
            // the node.
            Assert.Equal(7, LoginView.Instance.ServerId);
            Assert.Equal("Local", LoginMode.Instance.serverName);
        }
    }
}
