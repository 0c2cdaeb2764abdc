/*
 * Carries one pet equipment entry, a byte pos and a uint equipid, through proto_util, and handles
 * lists as a short count followed by the entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Proto;

namespace PCustomDataType
{
    public class PPetEquip
    {
        public byte pos;
        public uint equipid;


        /// <summary>
        /// Field order must match write, since the bytes hold no field markers.
        /// </summary>
        public void read(MemoryStream msdata)
        {
            pos = Proto.proto_util.readUByte(msdata);
            equipid = Proto.proto_util.readUInt(msdata);

        }
        public void write(MemoryStream msdata)
        {
            Proto.proto_util.writeUByte(msdata, pos);
            Proto.proto_util.writeUInt(msdata, equipid);

        }
        public static void readLoop(MemoryStream msdata, List<PPetEquip> p)
        {
            // A zero or negative count reads nothing, and entries are appended to p without
            // clearing it.
            int cnt = Proto.proto_util.readShort(msdata);
            for (int i = 0; i<cnt; i++)
            {
                PPetEquip tmp = new PPetEquip();
                tmp.read(msdata);
                p.Add(tmp);
            }

        }

        public static void writeLoop(MemoryStream msdata, List<PPetEquip> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
