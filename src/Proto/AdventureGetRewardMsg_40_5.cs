using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// An adventure's reward was taken (code 0): the goods (id and count).
    /// </summary>
    public class AdventureGetRewardMsg_40_5
    {
        public byte code;
        public List<PKeyValue> reward = new List<PKeyValue>();

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            if (code != 0)
            {
                return;
            }
            PKeyValue.readLoop(msdata, reward);
        }
    }
}
