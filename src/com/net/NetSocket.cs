/*
 * Runs a TCP client whose incoming side lives on a background thread, while sending and packet
 * pickup run on the caller's thread. connect starts a new reader thread for each connection. The
 * reader loops in Cut, reading a two-byte big-endian length and then that many bytes, and queues
 * each packet as NetData. The received queue also serves as the lock for the queue, the stopwatch
 * and delay, which both threads touch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using com.game;
using com.net.interfaces;
using UnityEngine;

namespace com.net
{
    /// <summary>
    /// TCP connection to the game server. Requests go out framed by NetData.Encode. A reader thread
    /// cuts the incoming bytes into packets (2-byte size of what follows, then frame, msg and body)
    /// and queues them; the main thread takes them with receive(). lastDelay is the time from a
    /// request to the first packet that follows it.
    /// </summary>
    public class NetSocket : ISocket
    {
        /// <summary>Key for the request hash; 0 sends no hash.</summary>
        public static uint crypto;

        private TcpClient client;
        private NetworkStream stream;
        private readonly Queue<INetData> received = new Queue<INetData>();
        private readonly System.Diagnostics.Stopwatch sinceRequest = new System.Diagnostics.Stopwatch();
        private float delay;

        public float lastDelay
        {
            get { lock (received) return delay; }
        }

        public bool connected
        {
            get { return client != null && client.Connected; }
        }

        public bool connect()
        {
            // Closing first drops any previous connection and closes the stream under its reader
            // thread.
            close();
            lock (received)
            {
                // The reset stops a request timed on the old connection from being credited to the
                // new connection's first packet.
                sinceRequest.Reset();
            }
            try
            {
                client = new TcpClient();
                // Disabling Nagle's algorithm sends small requests at once instead of batching
                // them.
                client.NoDelay = true;
                client.Connect(AppNet.ip, AppNet.port);
                stream = client.GetStream();
            }
            catch (SocketException e)
            {
                Debug.LogError("connect " + AppNet.ip + ":" + AppNet.port + " failed: " + e.Message);
                // Setting client to null makes connected report false after a failed attempt.
                client = null;
                return false;
            }
            Thread reader = new Thread(Read);
            // As a background thread, the reader does not keep the process alive.
            reader.IsBackground = true;
            // The stream is passed in, so the thread keeps reading the stream it started with even
            // after the field is replaced.
            reader.Start(stream);
            return true;
        }

        public void close()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        public void send(MemoryStream msdata, byte frame, byte msg)
        {
            if (!connected)
            {
                Debug.LogWarning("not connected, request " + frame + "." + msg + " dropped");
                return;
            }
            byte[] packet = NetData.Encode(msdata, frame, msg);
            try
            {
                lock (received)
                {
                    // Only the first request since the last packet starts timing: with requests at
                    // 0s and 0.3s and a packet at 0.5s, delay becomes 0.5.
                    if (!sinceRequest.IsRunning)
                    {
                        sinceRequest.Restart();
                    }
                }
                stream.Write(packet, 0, packet.Length);
            }
            catch (IOException e)
            {
                Debug.LogError("connection lost, request " + frame + "." + msg + " dropped: " + e.Message);
                // After a write failure the connection is closed and the request is not retried.
                close();
            }
        }

        public INetData receive()
        {
            lock (received)
            {
                // Returns at once with null when the queue is empty.
                return received.Count > 0 ? received.Dequeue() : null;
            }
        }

        private void Read(object state)
        {
            Stream input = (Stream)state;
            try
            {
                // A closed or reset connection surfaces as one of the two exceptions below, and
                // the thread then ends without a log.
                Cut(input);
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>Queues every packet read from input until it ends.</summary>
        public void Cut(Stream input)
        {
            byte[] size = new byte[2];
            while (ReadFully(input, size))
            {
                // The length counts the frame and msg bytes plus the body and is at most 65,535.
                // For example, size bytes 00 05 read 2 command bytes and 3 body bytes.
                byte[] packet = new byte[ByteUtil.Bytes2Number(size, 0, 2)];
                // If the stream ends mid-packet, the partial packet is dropped and reading stops.
                if (!ReadFully(input, packet))
                {
                    return;
                }
                // A packet under 2 bytes, zero included, has no frame and msg. It is skipped, and
                // its bytes were already consumed, so the next length is still read from the right
                // place.
                if (packet.Length < 2)
                {
                    Debug.LogWarning("packet of " + packet.Length + " bytes has no command, dropped");
                    continue;
                }
                lock (received)
                {
                    received.Enqueue(new NetData(packet));
                    if (sinceRequest.IsRunning)
                    {
                        // The delay is taken when the packet is queued, not when the main thread
                        // takes it.
                        delay = (float)sinceRequest.Elapsed.TotalSeconds;
                        sinceRequest.Reset();
                    }
                }
            }
        }

        private static bool ReadFully(Stream input, byte[] buffer)
        {
            int got = 0;
            while (got < buffer.Length)
            {
                // Read may return fewer bytes than asked, so the loop continues; 0 means the
                // stream ended.
                int n = input.Read(buffer, got, buffer.Length - got);
                if (n <= 0)
                {
                    return false;
                }
                got += n;
            }
            return true;
        }
    }
}
