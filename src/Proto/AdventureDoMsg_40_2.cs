/*
 * Reads the server's answer to starting an adventure fight: a result code and, only when it is 0,
 * the opponent's skills, stats, appearance and pets, in one fixed order.
 */
using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// An adventure fight begins (code 0): the opponent's skills, stats (role[0]), weapon,
    /// costume and wing with their stars and awaken level, and its pets.
    /// </summary>
    public class AdventureDoMsg_40_2
    {
        public byte code;
        public List<uint> skills = new List<uint>();
        public List<PBaseAttr> role = new List<PBaseAttr>();
        public uint weapon;
        public uint fashion;
        public uint wing;
        public byte weaponStar;
        public byte fashionStar;
        public byte wingAwakeLevel;
        public List<PTrump> trumpList = new List<PTrump>();

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            // On any nonzero code nothing more is read, so the lists stay empty and the numbers
            // stay 0.
            if (code != 0)
            {
                return;
            }
            proto_util.readLoopUInt(msdata, skills);
            // The stats list is read inline with the same short count as the readLoop helpers; a
            // count of zero or below leaves role empty.
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PBaseAttr attr = new PBaseAttr();
                attr.read(msdata);
                role.Add(attr);
            }
            weapon = proto_util.readUInt(msdata);
            fashion = proto_util.readUInt(msdata);
            wing = proto_util.readUInt(msdata);
            weaponStar = proto_util.readUByte(msdata);
            fashionStar = proto_util.readUByte(msdata);
            wingAwakeLevel = proto_util.readUByte(msdata);
            PTrump.readLoop(msdata, trumpList);
        }
    }
}
