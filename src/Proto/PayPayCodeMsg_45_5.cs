using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>The store's product codes (45.5): each a price (key) and its product code (val).</summary>
    public class PayPayCodeMsg_45_5
    {
        public List<PKeyString> info = new List<PKeyString>();

        public void read(MemoryStream msdata)
        {
            PKeyString.readLoop(msdata, info);
        }
    }
}
