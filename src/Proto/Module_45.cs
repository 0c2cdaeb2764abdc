using System.Collections.Generic;
using System.IO;

namespace Proto
{
    /// <summary>
    /// Payment requests.
    /// </summary>
    public class Module_45
    {
        /// <summary>The player's payments so far (the amounts already bought, the month card's days).</summary>
        public static void write_45_3(MemoryStream msdata)
        {
        }

        /// <summary>A Tencent store payment is done: the server time it was made at.</summary>
        public static void write_45_4(MemoryStream msdata, uint time)
        {
            proto_util.writeUInt(msdata, time);
        }

        /// <summary>The store's product codes, by price.</summary>
        public static void write_45_5(MemoryStream msdata)
        {
        }

        /// <summary>A Google purchase's receipt for the server to check: its data, product id and token.</summary>
        public static void write_45_31(MemoryStream msdata, List<string> datas)
        {
            proto_util.writeShort(msdata, (short)datas.Count);
            foreach (string data in datas)
            {
                proto_util.writeString(msdata, data);
            }
        }
    }
}
