using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The reply to 43.1: the pets that the guild's members rent out.
    /// </summary>
    public class GuildAllRentMsg_43_1
    {
        public List<PTrump> rentList = new List<PTrump>();

        public void read(MemoryStream msdata)
        {
            PTrump.readLoop(msdata, rentList);
        }
    }
}
