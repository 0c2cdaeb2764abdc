using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A pair of numbers: an id (key) and its value, e.g. goods and their count, or an owned wing and
    /// its awaken level.
    /// </summary>
    public class PKeyValue
    {
        public uint key;
        public uint val;

        public void read(MemoryStream msdata)
        {
            key = proto_util.readUInt(msdata);
            val = proto_util.readUInt(msdata);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUInt(msdata, key);
            proto_util.writeUInt(msdata, val);
        }

        public static void readLoop(MemoryStream msdata, List<PKeyValue> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PKeyValue tmp = new PKeyValue();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PKeyValue> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
