using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The reply to 44.1: every TianGong slot.
    /// </summary>
    public class TianGongInfoMsg_44_1
    {
        public List<PTianGong> list = new List<PTianGong>();

        public void read(MemoryStream msdata)
        {
            PTianGong.readLoop(msdata, list);
        }
    }
}
