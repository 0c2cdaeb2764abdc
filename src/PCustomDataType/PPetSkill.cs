/*
 * Serializes one pet skill as two bytes, id then lvl, via proto_util, and a list as a short count
 * followed by that many two-byte entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Proto;

namespace PCustomDataType
{
    public class PPetSkill
    {
        public byte id;
        public byte lvl;


        public void read(MemoryStream msdata)
        {
            id = Proto.proto_util.readUByte(msdata);
            lvl = Proto.proto_util.readUByte(msdata);

        }
        public void write(MemoryStream msdata)
        {
            Proto.proto_util.writeUByte(msdata, id);
            Proto.proto_util.writeUByte(msdata, lvl);

        }
        /// <summary>
        /// Appends to p rather than replacing it, so pass an empty list to get only the decoded
        /// skills.
        /// </summary>
        public static void readLoop(MemoryStream msdata, List<PPetSkill> p)
        {
            int cnt = Proto.proto_util.readShort(msdata);
            for (int i = 0; i<cnt; i++)
            {
                PPetSkill tmp = new PPetSkill();
                tmp.read(msdata);
                p.Add(tmp);
            }

        }

        public static void writeLoop(MemoryStream msdata, List<PPetSkill> p)
        {
            // The count goes first so readLoop knows how many entries to read back.
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
