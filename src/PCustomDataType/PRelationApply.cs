/*
 * Represents one relation application entry, a role with name, job, lvl, sex, fightpoint and vip,
 * and moves it to and from a MemoryStream through proto_util. read and write walk the same seven
 * fields in the same order. readLoop and writeLoop wrap the entries with a short count, and the
 * copy methods build separate instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Proto;
namespace PCustomDataType
{
    [Serializable]
    public class PRelationApply
    {
        public ulong roleId;
        public string name=string.Empty;
        public byte job;
        public byte lvl;
        public byte sex;
        public uint fightpoint;
        public byte vip;


        /// <summary>
        /// Keep this sequence in step with write, because the bytes carry no field markers and a
        /// mismatch misreads every later field.
        /// </summary>
        public void read(MemoryStream msdata)
        {
            roleId = Proto.proto_util.readULong(msdata);
            name = Proto.proto_util.readString(msdata);
            job = Proto.proto_util.readUByte(msdata);
            lvl = Proto.proto_util.readUByte(msdata);
            sex = Proto.proto_util.readUByte(msdata);
            fightpoint = Proto.proto_util.readUInt(msdata);
            vip = Proto.proto_util.readUByte(msdata);

        }
        public void write(MemoryStream msdata)
        {
            Proto.proto_util.writeULong(msdata, roleId);
            Proto.proto_util.writeString(msdata, name);
            Proto.proto_util.writeUByte(msdata, job);
            Proto.proto_util.writeUByte(msdata, lvl);
            Proto.proto_util.writeUByte(msdata, sex);
            Proto.proto_util.writeUInt(msdata, fightpoint);
            Proto.proto_util.writeUByte(msdata, vip);

        }
        public static void readLoop(MemoryStream msdata, List<PRelationApply> p)
        {
            // Entries are appended to p and nothing clears it first, so two calls on one list
            // collect both batches.
            int cnt = Proto.proto_util.readShort(msdata);
            for (int i = 0; i<cnt; i++)
            {
                PRelationApply tmp = new PRelationApply();
                tmp.read(msdata);
                p.Add(tmp);
            }

        }

        public static void writeLoop(MemoryStream msdata, List<PRelationApply> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
        //浅拷贝
        public PRelationApply ShallowCopy()
        {
            return (PRelationApply)this.MemberwiseClone();
        }

        //深拷贝
        public PRelationApply DeepCopy()
        {
            // A field added to the class but not to write and read would come back with its
            // default value in the copy.
            MemoryStream stream = new MemoryStream();
            this.write(stream);
            stream.Position = 0;
            PRelationApply p = new PRelationApply();
            p.read(stream);
            return p;
        }


    }
}
