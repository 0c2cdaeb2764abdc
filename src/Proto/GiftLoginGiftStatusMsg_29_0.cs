using System.Collections.Generic;
using System.IO;

namespace Proto
{
    /// <summary>The daily login gifts (29.0): the login day reached and the days already claimed.</summary>
    public class GiftLoginGiftStatusMsg_29_0
    {
        public byte day;
        public List<byte> status = new List<byte>();

        public void read(MemoryStream msdata)
        {
            day = proto_util.readUByte(msdata);
            proto_util.readLoopUByte(msdata, status);
        }
    }
}
