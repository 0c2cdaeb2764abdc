using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>The player's mails (18.1), the whole list; the server sends it again when a mail comes.</summary>
    public class MailListMsg_18_1
    {
        public List<PMailBasicInfo> mailList = new List<PMailBasicInfo>();

        public void read(MemoryStream msdata)
        {
            PMailBasicInfo.readLoop(msdata, mailList);
        }
    }
}
