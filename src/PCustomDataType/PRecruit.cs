/*
 * Encodes a recruit entry, a uint id then a byte color, through proto_util. The list helpers write
 * or read a short count before the entries, and two methods copy an entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Proto;
namespace PCustomDataType
{
    [Serializable]
    public class PRecruit
    {
        public uint id;
        public byte color;


        public void read(MemoryStream msdata)
        {
            id = Proto.proto_util.readUInt(msdata);
            color = Proto.proto_util.readUByte(msdata);

        }
        public void write(MemoryStream msdata)
        {
            Proto.proto_util.writeUInt(msdata, id);
            Proto.proto_util.writeUByte(msdata, color);

        }
        public static void readLoop(MemoryStream msdata, List<PRecruit> p)
        {
            // A count of zero or less reads nothing, and each decoded entry is added to the end of
            // p.
            int cnt = Proto.proto_util.readShort(msdata);
            for (int i = 0; i<cnt; i++)
            {
                PRecruit tmp = new PRecruit();
                tmp.read(msdata);
                p.Add(tmp);
            }

        }

        public static void writeLoop(MemoryStream msdata, List<PRecruit> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
        //浅拷贝
        public PRecruit ShallowCopy()
        {
            return (PRecruit)this.MemberwiseClone();
        }

        //深拷贝
        public PRecruit DeepCopy()
        {
            // The copy is made by writing this entry to a fresh stream and reading it back, so it
            // holds only what write encodes.
            MemoryStream stream = new MemoryStream();
            this.write(stream);
            stream.Position = 0;
            PRecruit p = new PRecruit();
            p.read(stream);
            return p;
        }


    }
}
