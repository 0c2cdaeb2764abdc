using System;
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// One pet as the server sends it: its unique id, its config id (trumpId), the place it is kept
    /// (location), level and exp, stars and quality, fight value, talent skill, rent end time, the
    /// levels of its normal skills (skills: slot 1..3 and level) and the equipment it wears.
    /// </summary>
    [Serializable]
    public class PTrump
    {
        public uint id;
        public uint trumpId;
        public byte location;
        public ushort level;
        public uint exp;
        public byte star;
        public byte quality;
        public uint fightPoint;
        public uint talentSkill;
        public uint rentUnixtime;
        public List<PPetSkill> skills = new List<PPetSkill>();
        /// <summary>The equipment the pet wears: slot (1 to 5) and goods id.</summary>
        public List<PKeyValue> embedItems = new List<PKeyValue>();

        public void read(MemoryStream msdata)
        {
            id = proto_util.readUInt(msdata);
            trumpId = proto_util.readUInt(msdata);
            location = proto_util.readUByte(msdata);
            level = proto_util.readUShort(msdata);
            exp = proto_util.readUInt(msdata);
            star = proto_util.readUByte(msdata);
            quality = proto_util.readUByte(msdata);
            fightPoint = proto_util.readUInt(msdata);
            talentSkill = proto_util.readUInt(msdata);
            rentUnixtime = proto_util.readUInt(msdata);
            skills = new List<PPetSkill>();
            PPetSkill.readLoop(msdata, skills);
            embedItems = new List<PKeyValue>();
            PKeyValue.readLoop(msdata, embedItems);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUInt(msdata, id);
            proto_util.writeUInt(msdata, trumpId);
            proto_util.writeUByte(msdata, location);
            proto_util.writeUShort(msdata, level);
            proto_util.writeUInt(msdata, exp);
            proto_util.writeUByte(msdata, star);
            proto_util.writeUByte(msdata, quality);
            proto_util.writeUInt(msdata, fightPoint);
            proto_util.writeUInt(msdata, talentSkill);
            proto_util.writeUInt(msdata, rentUnixtime);
            PPetSkill.writeLoop(msdata, skills);
            PKeyValue.writeLoop(msdata, embedItems);
        }

        public static void readLoop(MemoryStream msdata, List<PTrump> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PTrump tmp = new PTrump();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PTrump> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }

        /// <summary>
        /// A copy of the fields; the skills list is shared with this one.
        /// </summary>
        public PTrump ShallowCopy()
        {
            return (PTrump)this.MemberwiseClone();
        }
    }
}
