using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// A summon boss fight's round ended: the player's damage and its reward (goods id, count).
    /// </summary>
    public class SummonBossRoundRewardMsg_47_4
    {
        public uint myDamge;
        public List<PKeyValue> reward = new List<PKeyValue>();

        public void read(MemoryStream msdata)
        {
            myDamge = proto_util.readUInt(msdata);
            PKeyValue.readLoop(msdata, reward);
        }
    }
}
