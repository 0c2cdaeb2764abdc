using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The player's dungeon progress: each stage entered (key the stage's map id, val its stars,
    /// 0 to 3), then each star box taken (key the stage group, val the phase 1 to 3).
    /// </summary>
    public class DungeonInfoMsg_8_1
    {
        public List<PKeyValue> stages = new List<PKeyValue>();
        public List<PKeyValue> boxes = new List<PKeyValue>();

        public void read(MemoryStream msdata)
        {
            PKeyValue.readLoop(msdata, stages);
            PKeyValue.readLoop(msdata, boxes);
        }
    }
}
