using System.Collections.Generic;
using System.IO;

namespace Proto
{
    /// <summary>
    /// Cave exploration: the caves entered today, the price of a refresh, the ids of the caves
    /// offered (SysExploration, at most 3) and the seconds until the next entry.
    /// </summary>
    public class DungeonExplorationMsg_8_30
    {
        public byte enterCounter;
        public uint price;
        public List<uint> id = new List<uint>();
        public int coolTime;

        public void read(MemoryStream msdata)
        {
            enterCounter = proto_util.readUByte(msdata);
            price = proto_util.readUInt(msdata);
            proto_util.readLoopUInt(msdata, id);
            coolTime = proto_util.readInt(msdata);
        }
    }
}
