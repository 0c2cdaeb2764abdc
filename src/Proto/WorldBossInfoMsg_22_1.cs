using System.IO;

namespace Proto
{
    /// <summary>
    /// The world boss: the player's entries left, whether it is dead, the seconds before it can be
    /// entered again, the activity's time ("20:00-20:30"), the morale boosts bought and their
    /// price, and its map.
    /// </summary>
    public class WorldBossInfoMsg_22_1
    {
        public byte restTimes;
        public bool isDie;
        public int restTimeLeft;
        public string activityTime;
        public byte guwuCount;
        public uint guwuCost;
        public uint mapId;

        public void read(MemoryStream msdata)
        {
            restTimes = proto_util.readUByte(msdata);
            isDie = proto_util.readBool(msdata);
            restTimeLeft = proto_util.readInt(msdata);
            activityTime = proto_util.readString(msdata);
            guwuCount = proto_util.readUByte(msdata);
            guwuCost = proto_util.readUInt(msdata);
            mapId = proto_util.readUInt(msdata);
        }
    }
}
