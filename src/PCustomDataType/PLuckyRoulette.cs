/*
 * Moves one lucky roulette through the message stream: read and write take its fields in one fixed
 * order, with the reward wheel as a nested PKeyValue list, and readLoop and writeLoop wrap that in
 * a short-counted list.
 */
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A lucky roulette: its id and name, when it runs (both 0 for always), its text, the spins left
    /// (count) of the spins it gives (sum), the goods on its wheel (reward, one a slot) and its rules
    /// (sweetPrompt).
    /// </summary>
    public class PLuckyRoulette
    {
        public uint id;
        public string name;
        public uint startTime;
        public uint endTime;
        public string desc;
        public uint count;
        public uint sum;
        /// <summary>
        /// Created with the object so the readLoop in read can append to it at once; read does not
        /// clear it, so reading twice into one instance adds the entries again.
        /// </summary>
        public List<PKeyValue> reward = new List<PKeyValue>();
        public string sweetPrompt;

        public void read(MemoryStream msdata)
        {
            id = proto_util.readUInt(msdata);
            name = proto_util.readString(msdata);
            startTime = proto_util.readUInt(msdata);
            endTime = proto_util.readUInt(msdata);
            desc = proto_util.readString(msdata);
            count = proto_util.readUInt(msdata);
            sum = proto_util.readUInt(msdata);
            // The reward list carries its own count, so sweetPrompt comes only after every reward
            // entry; write keeps the same order, or the two sides would disagree on where the text
            // starts.
            PKeyValue.readLoop(msdata, reward);
            sweetPrompt = proto_util.readString(msdata);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUInt(msdata, id);
            proto_util.writeString(msdata, name);
            proto_util.writeUInt(msdata, startTime);
            proto_util.writeUInt(msdata, endTime);
            proto_util.writeString(msdata, desc);
            proto_util.writeUInt(msdata, count);
            proto_util.writeUInt(msdata, sum);
            PKeyValue.writeLoop(msdata, reward);
            proto_util.writeString(msdata, sweetPrompt);
        }

        public static void readLoop(MemoryStream msdata, List<PLuckyRoulette> p)
        {
            // A count of zero or below leaves p unchanged.
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PLuckyRoulette tmp = new PLuckyRoulette();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PLuckyRoulette> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
