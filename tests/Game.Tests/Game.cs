using System;
using System.Net;
using System.Net.Sockets;
using com.game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The program as the host starts it: Main on a new GameObject, frames, and the host's commands.
    /// One game runs for the whole test run, as the engine and the game keep their state in statics.
    /// </summary>
    public static class Game
    {
        private static bool started;

        public static void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            UnityEngine.Debug.verbose = false;
            new GameObject("Main").AddComponent<Main>();
            PlayerLoop.RunFrame(1f / 30);
        }

        /// <summary>Runs a host command (click, type, dump...) and one frame after it.</summary>
        public static string Do(string command)
        {
            string output = Commands.Execute(command);
            PlayerLoop.RunFrame(1f / 30);
            return output;
        }

        /// <summary>Runs frames until done() holds, for at most five seconds of real time.</summary>
        public static void RunUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                PlayerLoop.RunFrame(1f / 30);
                System.Threading.Thread.Sleep(5);
            }
            Assert.True(done());
        }

        public static string Label(string path)
        {
            return Commands.Find(path).GetComponent<UILabel>().text;
        }

        public static bool Active(string path)
        {
            GameObject go = Commands.Find(path);
            return go != null && go.activeInHierarchy;
        }
    }

    /// <summary>
    /// A server on this machine that the game connects to: it reads the requests the game sends.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly TcpClient client;

        public TestServer()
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
            return (packet[6] + "." + packet[7] + " " + Convert.ToHexString(packet, 8, packet.Length - 8).ToLowerInvariant()).TrimEnd();
        }

        /// <summary>The next request that starts with prefix ("frame.msg" or more), the others skipped.</summary>
        public string Next(string prefix)
        {
            string request;
            while (!((request = Next()) + " ").StartsWith(prefix))
            {
            }
            return request;
        }

        /// <summary>The body of the next request frame.msg, the others skipped.</summary>
        public byte[] Next(byte frame, byte msg)
        {
            string request = Next(frame + "." + msg + " ");
            int space = request.IndexOf(' ');
            return space < 0 ? new byte[0] : Convert.FromHexString(request.Substring(space + 1));
        }

        /// <summary>Sends a reply packet: its size, frame, msg, then the body.</summary>
        public void Send(byte frame, byte msg, params byte[] body)
        {
            byte[] packet = new byte[4 + body.Length];
            packet[0] = (byte)((body.Length + 2) >> 8);
            packet[1] = (byte)(body.Length + 2);
            packet[2] = frame;
            packet[3] = msg;
            body.CopyTo(packet, 4);
            client.GetStream().Write(packet, 0, packet.Length);
        }

        /// <summary>True when no request came in the next 50 ms.</summary>
        public bool None()
        {
            System.Threading.Thread.Sleep(50);
            return client.Available == 0;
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
            AppNet.gameNet.close();
            client.Close();
            listener.Stop();
        }
    }
}
