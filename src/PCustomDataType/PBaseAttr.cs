/*
 * Decodes and encodes a role's stat block as 31 u32 values, always in the field order shown. read
 * and write walk the same sequence, so one side's output is exactly the other side's input.
 * Because the fields carry no tags, a value is identified only by its position.
 */
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A role's stats as the server sends them, each a u32, in this order.
    /// </summary>
    public class PBaseAttr
    {
        /// <summary>
        /// The current values come before the full values: hpCur, mpCur, then hpFull, mpFull.
        /// </summary>
        public uint hpCur;
        public uint mpCur;
        public uint hpFull;
        public uint mpFull;
        public uint att;
        public uint def;
        public uint hit;
        public uint dodge;
        public uint crit;
        public uint flex;
        public uint hurtRe;
        public uint defRe;
        public uint hurt;
        /// <summary>
        /// The attack and defence groups go Fire, Gold, Wood, Water, Earth.
        /// </summary>
        public uint attFire;
        public uint attGold;
        public uint attWood;
        public uint attWater;
        public uint attEarth;
        public uint defFire;
        public uint defGold;
        public uint defWood;
        public uint defWater;
        public uint defEarth;
        /// <summary>
        /// The hurtRatio group goes Gold, Wood, Water, Fire, Earth, which differs from the attack
        /// and defence order above. Keep this order in both read and write.
        /// </summary>
        public uint hurtRatioGold;
        public uint hurtRatioWood;
        public uint hurtRatioWater;
        public uint hurtRatioFire;
        public uint hurtRatioEarth;
        public uint speed;
        public uint attSpeed;
        /// <summary>
        /// fightPoint is the last value in the block. Anything read after it belongs to the next
        /// field of the enclosing message.
        /// </summary>
        public uint fightPoint;

        /// <summary>
        /// Every value is read as a u32, in declaration order. Adding, removing or moving a read
        /// shifts every later field, so read and write must change together.
        /// </summary>
        public void read(MemoryStream msdata)
        {
            hpCur = proto_util.readUInt(msdata);
            mpCur = proto_util.readUInt(msdata);
            hpFull = proto_util.readUInt(msdata);
            mpFull = proto_util.readUInt(msdata);
            att = proto_util.readUInt(msdata);
            def = proto_util.readUInt(msdata);
            hit = proto_util.readUInt(msdata);
            dodge = proto_util.readUInt(msdata);
            crit = proto_util.readUInt(msdata);
            flex = proto_util.readUInt(msdata);
            hurtRe = proto_util.readUInt(msdata);
            defRe = proto_util.readUInt(msdata);
            hurt = proto_util.readUInt(msdata);
            attFire = proto_util.readUInt(msdata);
            attGold = proto_util.readUInt(msdata);
            attWood = proto_util.readUInt(msdata);
            attWater = proto_util.readUInt(msdata);
            attEarth = proto_util.readUInt(msdata);
            defFire = proto_util.readUInt(msdata);
            defGold = proto_util.readUInt(msdata);
            defWood = proto_util.readUInt(msdata);
            defWater = proto_util.readUInt(msdata);
            defEarth = proto_util.readUInt(msdata);
            hurtRatioGold = proto_util.readUInt(msdata);
            hurtRatioWood = proto_util.readUInt(msdata);
            hurtRatioWater = proto_util.readUInt(msdata);
            hurtRatioFire = proto_util.readUInt(msdata);
            hurtRatioEarth = proto_util.readUInt(msdata);
            speed = proto_util.readUInt(msdata);
            attSpeed = proto_util.readUInt(msdata);
            fightPoint = proto_util.readUInt(msdata);
        }

        /// <summary>
        /// Mirrors read exactly: the same 31 values in the same order. A stat block written here
        /// and read back gives the same values.
        /// </summary>
        public void write(MemoryStream msdata)
        {
            proto_util.writeUInt(msdata, hpCur);
            proto_util.writeUInt(msdata, mpCur);
            proto_util.writeUInt(msdata, hpFull);
            proto_util.writeUInt(msdata, mpFull);
            proto_util.writeUInt(msdata, att);
            proto_util.writeUInt(msdata, def);
            proto_util.writeUInt(msdata, hit);
            proto_util.writeUInt(msdata, dodge);
            proto_util.writeUInt(msdata, crit);
            proto_util.writeUInt(msdata, flex);
            proto_util.writeUInt(msdata, hurtRe);
            proto_util.writeUInt(msdata, defRe);
            proto_util.writeUInt(msdata, hurt);
            proto_util.writeUInt(msdata, attFire);
            proto_util.writeUInt(msdata, attGold);
            proto_util.writeUInt(msdata, attWood);
            proto_util.writeUInt(msdata, attWater);
            proto_util.writeUInt(msdata, attEarth);
            proto_util.writeUInt(msdata, defFire);
            proto_util.writeUInt(msdata, defGold);
            proto_util.writeUInt(msdata, defWood);
            proto_util.writeUInt(msdata, defWater);
            proto_util.writeUInt(msdata, defEarth);
            proto_util.writeUInt(msdata, hurtRatioGold);
            proto_util.writeUInt(msdata, hurtRatioWood);
            proto_util.writeUInt(msdata, hurtRatioWater);
            proto_util.writeUInt(msdata, hurtRatioFire);
            proto_util.writeUInt(msdata, hurtRatioEarth);
            proto_util.writeUInt(msdata, speed);
            proto_util.writeUInt(msdata, attSpeed);
            proto_util.writeUInt(msdata, fightPoint);
        }
    }
}
