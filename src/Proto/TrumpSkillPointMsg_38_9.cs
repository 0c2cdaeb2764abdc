using System.IO;

namespace Proto
{
    /// <summary>
    /// The pets' skill points (38.9): how many the player has, and the seconds until the next one
    /// comes (0 when they are full).
    /// </summary>
    public class TrumpSkillPointMsg_38_9
    {
        public byte point;
        public uint countdown;

        public void read(MemoryStream msdata)
        {
            point = proto_util.readUByte(msdata);
            countdown = proto_util.readUInt(msdata);
        }
    }
}
