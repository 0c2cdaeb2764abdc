/*
 * Holds one duel ranking entry and encodes it through proto_util in a fixed field order: rank,
 * roldId, name, vip, winTimes, score. The list helpers put a short count before the entries. The
 * two copy methods build separate objects, one by field-wise cloning and one by a write then read
 * round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Proto;
namespace PCustomDataType
{
    [Serializable]
    public class PPvpDuelRank
    {
        public ushort rank;
        public ulong roldId;
        public string name=string.Empty;
        public byte vip;
        public ushort winTimes;
        public uint score;


        /// <summary>
        /// Must mirror write field for field, because changing one order without the other shifts
        /// every later value.
        /// </summary>
        public void read(MemoryStream msdata)
        {
            rank = Proto.proto_util.readUShort(msdata);
            roldId = Proto.proto_util.readULong(msdata);
            name = Proto.proto_util.readString(msdata);
            vip = Proto.proto_util.readUByte(msdata);
            winTimes = Proto.proto_util.readUShort(msdata);
            score = Proto.proto_util.readUInt(msdata);

        }
        public void write(MemoryStream msdata)
        {
            Proto.proto_util.writeUShort(msdata, rank);
            Proto.proto_util.writeULong(msdata, roldId);
            Proto.proto_util.writeString(msdata, name);
            Proto.proto_util.writeUByte(msdata, vip);
            Proto.proto_util.writeUShort(msdata, winTimes);
            Proto.proto_util.writeUInt(msdata, score);

        }
        public static void readLoop(MemoryStream msdata, List<PPvpDuelRank> p)
        {
            int cnt = Proto.proto_util.readShort(msdata);
            for (int i = 0; i<cnt; i++)
            {
                PPvpDuelRank tmp = new PPvpDuelRank();
                tmp.read(msdata);
                p.Add(tmp);
            }

        }

        public static void writeLoop(MemoryStream msdata, List<PPvpDuelRank> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
        //浅拷贝
        public PPvpDuelRank ShallowCopy()
        {
            // MemberwiseClone copies every field value, and the name string is shared but
            // immutable, so assigning fields on either object leaves the other unchanged.
            return (PPvpDuelRank)this.MemberwiseClone();
        }

        //深拷贝
        public PPvpDuelRank DeepCopy()
        {
            MemoryStream stream = new MemoryStream();
            this.write(stream);
            // Rewinds to the start, because write leaves the position after the written bytes and
            // read would otherwise begin past them.
            stream.Position = 0;
            PPvpDuelRank p = new PPvpDuelRank();
            p.read(stream);
            return p;
        }


    }
}
