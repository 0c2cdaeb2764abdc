using System.Collections.Generic;
using System.IO;

namespace Proto
{
    /// <summary>The level gifts claimed (29.7), by their place in the list from 1.</summary>
    public class GiftLevelGiftMsg_29_7
    {
        public List<byte> typeList = new List<byte>();

        public void read(MemoryStream msdata)
        {
            proto_util.readLoopUByte(msdata, typeList);
        }
    }
}
