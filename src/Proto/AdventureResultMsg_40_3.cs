using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// An adventure fight's result (code 0): result 1 won, 0 lost, and the adventures it changed.
    /// </summary>
    public class AdventureResultMsg_40_3
    {
        public byte code;
        public byte result;
        public List<PAdventureInfo> updateAdventures = new List<PAdventureInfo>();

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            if (code != 0)
            {
                return;
            }
            result = proto_util.readUByte(msdata);
            PAdventureInfo.readLoop(msdata, updateAdventures);
        }
    }
}
