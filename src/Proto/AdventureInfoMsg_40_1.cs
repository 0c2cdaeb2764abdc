using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// The player's adventures (code 0), and the seconds an adventure fight lasts.
    /// </summary>
    public class AdventureInfoMsg_40_1
    {
        public byte code;
        public List<PAdventureInfo> adventures = new List<PAdventureInfo>();
        public ushort fightTime;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            if (code != 0)
            {
                return;
            }
            PAdventureInfo.readLoop(msdata, adventures);
            fightTime = proto_util.readUShort(msdata);
        }
    }
}
