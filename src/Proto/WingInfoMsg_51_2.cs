using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The player's wings: the growth level, the owned advanced wings (wing id, awaken level), the
    /// growth added to hp, att and def at this level, and the owned changed-look wings.
    /// </summary>
    public class WingInfoMsg_51_2
    {
        public ushort level;
        public List<PKeyValue> growList = new List<PKeyValue>();
        public List<uint> growAdd = new List<uint>();
        public List<uint> changeList = new List<uint>();

        public void read(MemoryStream msdata)
        {
            level = proto_util.readUShort(msdata);
            PKeyValue.readLoop(msdata, growList);
            proto_util.readLoopUInt(msdata, growAdd);
            proto_util.readLoopUInt(msdata, changeList);
        }
    }
}
