// This is the stand-in game server for running the client locally.
// No replies are built in: it answers only from the reply script.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        private static readonly object OutLock = new object();
        private static ReplyScript _script;

        public static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out int port) || port < 1 || port > 65535)
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/GameServer -- PORT SCRIPTFILE");
                return 2;
            }
            try { _script = ReplyScript.Load(args[1]); }
            catch (Exception e) when (e is FormatException || e is IOException || e is UnauthorizedAccessException)
            {
                Console.Error.WriteLine("script error: " + e.Message);
                return 2;
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, port); // loopback only, never any other address
            try { listener.Start(); }
            catch (SocketException e)
            {
                Console.Error.WriteLine($"cannot listen on 127.0.0.1:{port}: {e.Message}");
                return 1;
            }
            Print($"listening 127.0.0.1:{port}");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Print(string line)
        {
            lock (OutLock) { Console.Out.WriteLine(line); Console.Out.Flush(); }
        }

        private static void Serve(TcpClient client)
        {
            string who = client.Client.RemoteEndPoint?.ToString() ?? "?";
            Print("connect " + who);
            try
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                SendReplies(stream, "connect");
                byte[] buf = new byte[64 * 1024];
                List<byte> pending = new List<byte>();
                int n;
                while ((n = stream.Read(buf, 0, buf.Length)) > 0)
                {
                    pending.AddRange(new ArraySegment<byte>(buf, 0, n));
                    if (!CutPackets(pending, stream, who)) break;
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
            finally
            {
                client.Close();
                Print("disconnect " + who);
            }
        }

        /// <summary>Cuts whole requests [u16 size = 8 + body][u32 hash][u16 seq][u8 frame][u8 msg][body]; false = broken stream.</summary>
        private static bool CutPackets(List<byte> pending, NetworkStream stream, string who)
        {
            while (pending.Count >= 2)
            {
                int size = (pending[0] << 8) | pending[1];
                if (size < 8)
                {
                    Print($"error {who}: bad packet size {size}, dropping connection");
                    return false;
                }
                if (pending.Count < 2 + size) break;
                byte frame = pending[8], msg = pending[9];
                byte[] body = pending.GetRange(10, size - 8).ToArray();
                pending.RemoveRange(0, 2 + size);
                Print($"{frame}.{msg} {Convert.ToHexString(body).ToLowerInvariant()}".TrimEnd());
                SendReplies(stream, frame + "." + msg);
            }
            return true;
        }

        /// <summary>Sends every scripted reply packet for the key, in file order.</summary>
        private static void SendReplies(NetworkStream stream, string key)
        {
            foreach (byte[] packet in _script.For(key)) stream.Write(packet, 0, packet.Length);
        }
    }
}
