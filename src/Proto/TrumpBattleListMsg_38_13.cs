using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The player's pets in the fight (38.13): the line-up, its first pet the active one that
    /// follows him; that pet's HP, whether it is dead (1) and the map the line-up is for.
    /// </summary>
    public class TrumpBattleListMsg_38_13
    {
        public List<PTrump> trumpList = new List<PTrump>();
        public uint petHp;
        public byte isDead;
        public uint mapId;

        public void read(MemoryStream msdata)
        {
            PTrump.readLoop(msdata, trumpList);
            petHp = proto_util.readUInt(msdata);
            isDead = proto_util.readUByte(msdata);
            mapId = proto_util.readUInt(msdata);
        }
    }
}
