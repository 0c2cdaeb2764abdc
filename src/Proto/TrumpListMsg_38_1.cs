using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The reply to 38.1: every pet the player owns.
    /// </summary>
    public class TrumpListMsg_38_1
    {
        public List<PTrump> trumpList = new List<PTrump>();

        public void read(MemoryStream msdata)
        {
            PTrump.readLoop(msdata, trumpList);
        }
    }
}
