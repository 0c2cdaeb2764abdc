using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The pets the player may rent for a fight (38.15).
    /// </summary>
    public class TrumpRentListMsg_38_15
    {
        public List<PTrump> rentList = new List<PTrump>();

        public void read(MemoryStream msdata)
        {
            PTrump.readLoop(msdata, rentList);
        }
    }
}
