using System.IO;

namespace Proto
{
    /// <summary>
    /// A hit (13.2), the server's answer to a skill used (13.1) or its own news of a fight: who hit
    /// (attackerType 1 monster, 2 player, 3 pet, and its id) with which skill, whom it hit (of the
    /// same kinds) and the HP it took.
    /// </summary>
    public class SkillDamageMsg_13_2
    {
        public byte attackerType;
        public uint attackerId;
        public uint skillId;
        public byte targetType;
        public uint targetId;
        public uint hurt;

        public void read(MemoryStream msdata)
        {
            attackerType = proto_util.readUByte(msdata);
            attackerId = proto_util.readUInt(msdata);
            skillId = proto_util.readUInt(msdata);
            targetType = proto_util.readUByte(msdata);
            targetId = proto_util.readUInt(msdata);
            hurt = proto_util.readUInt(msdata);
        }
    }
}
