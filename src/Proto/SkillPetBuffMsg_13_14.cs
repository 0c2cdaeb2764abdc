using System.IO;

namespace Proto
{
    /// <summary>
    /// A buff put on a pet by someone else's skill (13.14): the pet, the buff and its level, and
    /// who gave it (actorType 1 monster, 2 player, 3 pet, and its id).
    /// </summary>
    public class SkillPetBuffMsg_13_14
    {
        public uint petId;
        public uint buffId;
        public ushort level;
        public byte actorType;
        public uint actorId;

        public void read(MemoryStream msdata)
        {
            petId = proto_util.readUInt(msdata);
            buffId = proto_util.readUInt(msdata);
            level = proto_util.readUShort(msdata);
            actorType = proto_util.readUByte(msdata);
            actorId = proto_util.readUInt(msdata);
        }
    }
}
