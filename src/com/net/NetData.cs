/*
 * Wraps a received packet whose first two bytes give the command code and whose remaining bytes
 * are the message body. Encode builds outgoing packets with a 10-byte header: a 2-byte size, a
 * 4-byte hash, a 2-byte sequence index, a frame byte and a way byte, followed by the body. Each
 * call bumps the shared AppNet.uniq counter, and the hash is filled only when NetSocket.crypto is
 * non-zero.
 */
using System;
using com.game;
using System.IO;
using com.net.interfaces;
using Proto;

namespace com.net
{
    /// <summary>
    /// 网络数据
    /// </summary>
    public class NetData : INetData
    {
        private byte[] bodyBuffer;

        public NetData(byte[] data)
        {
            bodyBuffer = data;
        }

        public string GetCMD()
        {
            // The buffer needs at least two bytes. For example, bytes 3 and 7 give 3 * 256 + 7 =
            // "775".
            int frame = (int)bodyBuffer[0];
            int msg = (int)bodyBuffer[1];
            return (frame << 8 | msg).ToString();
        }

        public MemoryStream GetMemoryStream()
        {
            MemoryStream mStream = new MemoryStream();
            // The two command bytes are skipped, and the position is reset so that readers start
            // at the body.
            mStream.Write(bodyBuffer, 2, bodyBuffer.Length - 2);
            mStream.Position = 0;
            return mStream;
        }

        public static Byte[] Encode(MemoryStream msdata, byte framNum, byte wayNum)
        {
            byte[] total_size = new byte[2];
            byte[] frame = new byte[1];
            byte[] index = new byte[2];
            byte[] hash = new byte[4];
            frame[0] = framNum;
            byte[] big = new byte[1];
            big[0] = wayNum;
            byte[] bodyBuffer = msdata.ToArray();

            // The size counts everything after the size field itself, which is the 8 header bytes
            // plus the body. A 5-byte body gives 13, in a 15-byte buffer.
            total_size = ByteUtil.Number2Bytes((uint)(8 + bodyBuffer.Length), 2);
            int cnt = AppNet.uniq + 1;
            // Past 65535 the counter restarts at 99, which keeps it within two bytes.
            if (cnt > 65535)
                cnt = 99;

            AppNet.uniq = cnt;
            index = ByteUtil.Number2Bytes((uint)cnt, 2);
            byte[] buffer = new byte[total_size.Length + hash.Length + frame.Length + big.Length + bodyBuffer.Length + index.Length];
            total_size.CopyTo(buffer, 0);
            hash.CopyTo(buffer, total_size.Length);
            index.CopyTo(buffer, total_size.Length + hash.Length);
            frame.CopyTo(buffer, total_size.Length + hash.Length + index.Length);
            big.CopyTo(buffer, total_size.Length + hash.Length + index.Length + frame.Length);
            bodyBuffer.CopyTo(buffer, total_size.Length + hash.Length + index.Length + frame.Length + big.Length);
           
            // 使用加密,计算hash值
            if (NetSocket.crypto != 0)
            {
                byte[] keyData = null;
                uint hashvalue = 0;
                // Hashing starts at offset 6, skipping the size and hash fields, so it covers the
                // index, frame and way bytes and the body. Each byte b adds (b << (b & 3)) + b, so
                // b = 5 adds 10 + 5 = 15.
                for (int i = 6; i < buffer.Length; i++)
                {
                    byte b = buffer[i];
                    hashvalue = ((uint)b << (b & 0x3)) + b + hashvalue;
                }

                // The low two bits choose the mix: XOR for modes 0 and 1, OR for modes 2 and 3,
                // each with crypto shifted right by the mode.
                uint mode = hashvalue & 0x3;
                if (mode == 0)
                {
                    hashvalue = hashvalue ^ NetSocket.crypto;
                }
                else if (mode == 1)
                {
                    hashvalue = hashvalue ^ (NetSocket.crypto >> 1);
                }
                else if (mode == 2)
                {
                    hashvalue = hashvalue | (NetSocket.crypto >> 2);
                }
                else if (mode == 3)
                {
                    hashvalue = hashvalue | (NetSocket.crypto >> 3);
                }

                // 重新加密后重新赋值客户端包头hash值
                keyData = ByteUtil.Number2Bytes(hashvalue, 4);
                // The result overwrites the four zeroed hash bytes at offset 2.
                keyData.CopyTo(buffer, total_size.Length);
            }
            return buffer;
        }
    }
}
