using System.Collections.Generic;
using System.IO;

namespace Proto
{
    /// <summary>
    /// Goods taken away: the store they were in (1 the bag) and their instance ids.
    /// </summary>
    public class GoodsDeleteMsg_5_2
    {
        public byte repos;
        public List<uint> ids = new List<uint>();

        public void read(MemoryStream msdata)
        {
            repos = proto_util.readUByte(msdata);
            proto_util.readLoopUInt(msdata, ids);
        }
    }
}
