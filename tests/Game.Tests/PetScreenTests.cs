using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using com.game;
using com.game.module.test;
using Com.Game.Module.Trump;
using PCustomDataType;
using Proto;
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
        private const string CHOICE = "MiddleLayer/TrumpChoice/xianchong/";

        public PetScreenTests()
        {
            Game.Start();
        }

        /// <summary>The server's side of the game's connection: it reads the requests the game sends.</summary>
        private sealed class Server : IDisposable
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

            /// <summary>The body of the next request frame.msg, skipping the others.</summary>
            public byte[] Next(byte frame, byte msg)
            {
                while (true)
                {
                    byte[] length = Read(2);
                    byte[] packet = Read(length[0] << 8 | length[1]);
                    if (packet[6] == frame && packet[7] == msg)
                    {
                        return packet[8..];
                    }
                }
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

        private static PTrump Pet(uint id, uint trumpId, ushort level = 5)
        {
            return new PTrump { id = id, trumpId = trumpId, level = level, quality = 1, star = 1 };
        }

        /// <summary>The pet list push (38.1).</summary>
        private static void Pets(params PTrump[] pets)
        {
            MemoryStream body = new MemoryStream();
            PTrump.writeLoop(body, new List<PTrump>(pets));
            WorldTests.Receive(38, 1, body);
        }

        /// <summary>The saved line-up of a kind (38.14): the pets by unique id, the player's own.</summary>
        private static void LineUp(TrumpChoiceType type, params uint[] ids)
        {
            MemoryStream body = new MemoryStream();
            proto_util.writeUByte(body, 0);
            proto_util.writeUByte(body, (byte)type);
            List<PActiveTrump> list = new List<PActiveTrump>();
            for (int i = 0; i < ids.Length; i++)
            {
                list.Add(new PActiveTrump { id = ids[i], pos = (byte)(i + 1), self = 1 });
            }
            PActiveTrump.writeLoop(body, list);
            PKeyValue.writeLoop(body, new List<PKeyValue>());
            PTrump.writeLoop(body, new List<PTrump>());
            WorldTests.Receive(38, 14, body);
        }

        private static byte[] Bytes(Action<MemoryStream> write)
        {
            MemoryStream body = new MemoryStream();
            write(body);
            return body.ToArray();
        }

        [Fact]
        public void TheDuelLineUpIsSavedForItsKindAndTheDuelListIsSent()
        {
            WorldTests.LogIn();
            bool started = false;
            try
            {
                using (Server server = new Server())
                {
                    // The fox (123) is a companion, the sword (201) an artifact.
                    Pets(Pet(501, 123), Pet(601, 201));
                    LineUp(TrumpChoiceType.OnCopyCave, 501);
                    Singleton<TrumpChoiceControl>.Instance.OpenTurmpChoiceView(TrumpChoiceType.OnPvpDuel, () => started = true);
                    Assert.Equal(new byte[] { 16 }, server.Next(38, 14));
                    LineUp(TrumpChoiceType.OnPvpDuel, 501);
                    Game.Do("click " + CHOICE.Replace("xianchong/", "function/btn_menu_1"));
                    Assert.Equal("OK", Game.Label(CHOICE + "xinxi/btn_fight/Label"));
                    Game.Do("click " + CHOICE + "xinxi/fabao/ScrolView/grid/601");
                    Game.Do("click " + CHOICE + "xinxi/btn_fight");

                    List<PActiveTrump> sent = new List<PActiveTrump>
                    {
                        new PActiveTrump { id = 501, pos = 1, self = 1 }, new PActiveTrump { id = 601, pos = 2, self = 1 }
                    };
                    Assert.Equal(Bytes(s => PActiveTrump.writeLoop(s, sent)), server.Next(36, 3));
                    Assert.True(started);
                    Assert.False(TrumpChoiceView.Instance.IsOpened);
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
    }
}
