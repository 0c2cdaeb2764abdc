using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using com.game;
using Com.Game.Module.Role;
using PCustomDataType;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rankings, friends, another player's card and chat: the requests their screens send, and the
    /// replies through their controls into the screens.
    /// </summary>
    public class SocialTests
    {
        public SocialTests()
        {
            Game.Start();
            WorldTests.LogIn();
        }

        /// <summary>A server on this machine that the client connects to; Next() is the next request it got.</summary>
        internal sealed class Server : IDisposable
        {
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly TcpClient client;

            public Server()
            {
                listener.Start();
                AppNet.ip = "127.0.0.1";
                AppNet.port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.True(AppNet.gameNet.connect());
                client = listener.AcceptTcpClient();
                client.ReceiveTimeout = 5000;
            }

            /// <summary>The next request as the stand-in server prints it: "frame.msg hex-body".</summary>
            public string Next()
            {
                byte[] size = Read(2);
                byte[] packet = Read(size[0] << 8 | size[1]);
                return packet[6] + "." + packet[7] + " " + Convert.ToHexString(packet, 8, packet.Length - 8).ToLowerInvariant();
            }

            private byte[] Read(int count)
            {
                byte[] bytes = new byte[count];
                for (int got = 0; got < count;)
                {
                    got += client.GetStream().Read(bytes, got, count - got);
                }
                return bytes;
            }

            public void Dispose()
            {
                client.Close();
                listener.Stop();
            }
        }

        private static byte[] Bytes(Action<MemoryStream> write)
        {
            MemoryStream stream = new MemoryStream();
            write(stream);
            return stream.ToArray();
        }

        internal static PRank Ranked(uint id, string name, uint value, params PGoods[] equips)
        {
            PRank rank = new PRank { guildName = "Dawn" };
            rank.role.Add(new PRankRole { roleId = id, name = name, job = 2, lvl = 30, fightpoint = 9000 + value, vip = 3 });
            rank.data.Add(value);
            rank.goodsList.AddRange(equips);
            return rank;
        }

        [Fact]
        public void AnotherPlayersInfoIsAskedForByIdAndShowsTheReplyAndARefusalClosesIt()
        {
            const string View = "MiddleLayer/OtherInfoView/";
            using (Server server = new Server())
            {
                OtherInfoView.Instance.OpenView(77);
                Assert.Equal("3.20 0000004d", server.Next());
            }
            PGoods sword = new PGoods { id = 5, goodsId = 20000, count = 1 };
            sword.equip.Add(new PEquip { color = 2, stren = 3 });
            WorldTests.Receive(3, 20, new MemoryStream(Bytes(s => { proto_util.writeUByte(s, 0); Ranked(77, "Alice", 1, sword).write(s); })));
            Assert.Equal(("Lv.30 Alice", "9001", "VIP3", "Dawn"), (Game.Label(View + "name"), Game.Label(View + "fightPoint"), Game.Label(View + "vip"), Game.Label(View + "guild")));
            Assert.Equal(20000u, Commands.Find(View + "equip/1").GetComponent<ItemContainer>().GoodsId);

            // An unknown player: the server's code 1 is told and the window goes.
            WorldTests.Receive(3, 20, new MemoryStream(new byte[] { 1 }));
            Assert.False(OtherInfoView.Instance.IsOpened);
            Assert.Equal("The request failed.", Game.Label("TopLayer/Message"));
        }
    }
}
