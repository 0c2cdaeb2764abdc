using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// The summon bosses of one type (1 weapon, 2 costume): with bOverride the whole list, else
    /// the bosses that changed.
    /// </summary>
    public class SummonBossInfoMsg_47_1
    {
        public byte type;
        public bool bOverride;
        public List<PSummonBoss> list = new List<PSummonBoss>();

        public void read(MemoryStream msdata)
        {
            type = proto_util.readUByte(msdata);
            bOverride = proto_util.readBool(msdata);
            PSummonBoss.readLoop(msdata, list);
        }
    }
}
