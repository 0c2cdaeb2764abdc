/*
 * Checks the client's network layer against a real loopback socket and against NetSocket and
 * NetData directly. A packet is a two-byte big-endian length, which does not count itself,
 * followed by the payload. An outgoing payload carries four zero bytes, a two-byte sequence
 * number, frame and msg, then the body. An incoming one carries a two-byte command, which the
 * handlers know as its decimal string (frame × 256 + msg), then the body. The constructor only
 * starts the game, because these tests talk to AppNet without logging in.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using com.game;
using com.net;
using com.net.interfaces;
using Proto;
using Xunit;

namespace Game.Tests
{
    public class NetTests
    {
        public NetTests()
        {
            Game.Start();
        }

        /// <summary>
        /// Points AppNet at the listener's port, which the OS chose, connects, and returns the
        /// server side of the connection so a test can read and write raw bytes.
        /// </summary>
        private static TcpClient Connect(TcpListener listener)
        {
            AppNet.ip = "127.0.0.1";
            AppNet.port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Assert.True(AppNet.gameNet.connect());
            return listener.AcceptTcpClient();
        }

        [Fact]
        public void ARequestGoesOutFramedAndAReplyReachesTheHandlerAddedForItsCommand()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (TcpClient server = Connect(listener))
            {
                MemoryStream body = new MemoryStream();
                Module_14.write_14_1(body, 42, 1);
                // The test expects send to stamp uniq plus one, so the value is read before
                // sending.
                int sequence = AppNet.uniq + 1;
                AppNet.gameNet.send(body, 14, 1);

                byte[] packet = new byte[15];
                int got = 0;
                while (got < packet.Length)
                {
                    // A TCP read may return fewer bytes than asked, so it loops until all 15 bytes
                    // are in.
                    got += server.GetStream().Read(packet, got, packet.Length - got);
                }
                // Length 13 counts the remaining 13 bytes. These are the four zero bytes, the
                // sequence, frame 14 and msg 1, then the body: uint 42 in four bytes and the byte
                // 1.
                Assert.Equal(new byte[] { 0, 13, 0, 0, 0, 0, (byte)(sequence >> 8), (byte)sequence, 14, 1, 0, 0, 0, 42, 1 }, packet);

                List<byte[]> bodies = new List<byte[]>();
                AppNet.main.addCMD("9221", data => bodies.Add(data.GetMemoryStream().ToArray()));
                // Length 5, command bytes 36 and 5 (36 × 256 + 5 = 9221), and then the three body
                // bytes. The handler for "9221" must get exactly those three bytes.
                byte[] reply = { 0, 5, 36, 5, 7, 8, 9 };
                server.GetStream().Write(reply, 0, reply.Length);
                Game.RunUntil(() => bodies.Count == 1);
                Assert.Equal(new byte[] { 7, 8, 9 }, bodies[0]);
            }
            listener.Stop();
        }

        [Fact]
        public void APacketTooShortForACommandIsDroppedAndACutOffOneIsNeverHandedOn()
        {
            NetSocket socket = new NetSocket();
            // Three packets. The first has length 1 with only the byte 9, too short for a command,
            // so it is dropped. The second has length 3, command 1,2 = 258, and body 0. The third
            // announces 9 bytes but only 2 follow, so it is never returned.
            socket.Cut(new MemoryStream(new byte[] { 0, 1, 9, 0, 3, 1, 2, 0, 0, 9, 3, 1 }));
            INetData data = socket.receive();
            Assert.Equal("258", data.GetCMD());
            Assert.Equal(new byte[] { 0 }, data.GetMemoryStream().ToArray());
            Assert.Null(socket.receive());
        }

        [Fact]
        public void AHandlerThatReadsPastTheBodyFailsAloneAndTheNextHandlerStillRuns()
        {
            bool second = false;
            AppNet.main.addCMD("2561", data => proto_util.readUInt(data.GetMemoryStream()));
            AppNet.main.addCMD("2561", data => second = true);
            // Command 10,1 is 2561, and only two body bytes follow. The first handler's four-byte
            // read fails, but the dispatch must still reach the second handler.
            AppNet.main.Dispatch(new NetData(new byte[] { 10, 1, 0, 0 }));
            Assert.True(second);
            // Length 5 with one byte behind it: reading past the end throws EndOfStreamException.
            Assert.Throws<EndOfStreamException>(() => proto_util.readString(new MemoryStream(new byte[] { 0, 5, 65 })));
        }

        [Fact]
        public void ARequestOnALostConnectionIsDroppedAndTheSocketClosed()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The server side is closed at once. The client learns of it only when a send fails,
            // which may not happen on the first write, so the loop sends up to three times until
            // connected turns false.
            Connect(listener).Close();
            listener.Stop();
            System.Threading.Thread.Sleep(50);
            for (int i = 0; i < 3 && AppNet.gameNet.connected; i++)
            {
                AppNet.gameNet.send(new MemoryStream(new byte[1000]), 14, 1);
                System.Threading.Thread.Sleep(20);
            }
            Assert.False(AppNet.gameNet.connected);
        }

        [Fact]
        public void TheSequenceNumberWrapsBackTo99AfterItsLargestValue()
        {
            // 65535 is the largest sequence. The next encode wraps to 99, not to 0, and writes it
            // into bytes 6 and 7.
            AppNet.uniq = 65535;
            byte[] packet = NetData.Encode(new MemoryStream(), 3, 2);
            Assert.Equal(99, AppNet.uniq);
            Assert.Equal(new byte[] { 0, 99, 3, 2 }, packet[6..10]);
        }
    }
}
