/*
 * Carries one numbered text setting over the message stream: read and write handle a key as a uint
 * followed by its text, and readLoop and writeLoop handle a list of them behind a short count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A numbered setting the server sends as text (GameConfig.setKeyStringDic reads keys 100, 101
    /// and 200).
    /// </summary>
    public class PKeyString
    {
        public uint key;
        public string val;

        public void read(MemoryStream msdata)
        {
            key = proto_util.readUInt(msdata);
            val = proto_util.readString(msdata);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUInt(msdata, key);
            proto_util.writeString(msdata, val);
        }

        public static void readLoop(MemoryStream msdata, List<PKeyString> p)
        {
            // A count of zero or below reads no entries; entries are appended to p, which is not
            // cleared first.
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PKeyString tmp = new PKeyString();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PKeyString> p)
        {
            // The count is cast to short to match the readShort in readLoop.
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
