using System.Collections.Generic;
using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to a cave refresh: code 0 when done, the next refresh's price and the caves now
    /// offered.
    /// </summary>
    public class DungeonRefreshExplorationMsg_8_31
    {
        public byte code;
        public uint price;
        public List<uint> id = new List<uint>();

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            if (code != 0)
            {
                return;
            }
            price = proto_util.readUInt(msdata);
            proto_util.readLoopUInt(msdata, id);
        }
    }
}
