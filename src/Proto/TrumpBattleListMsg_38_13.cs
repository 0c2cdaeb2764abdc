using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The pets that fight with the player now (38.13): isDead 1 when the fighting pet has died, the
    /// pets, the fighting pet's HP and the map the list is for.
    /// </summary>
    public class TrumpBattleListMsg_38_13
    {
        public byte isDead;
        public List<PTrump> trumpList = new List<PTrump>();
        public uint petHp;
        public uint mapId;

        public void read(MemoryStream msdata)
        {
            isDead = proto_util.readUByte(msdata);
            PTrump.readLoop(msdata, trumpList);
            petHp = proto_util.readUInt(msdata);
            mapId = proto_util.readUInt(msdata);
        }
    }
}
