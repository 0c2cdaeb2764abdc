using System.Collections.Generic;
using PCustomDataType;

namespace com.game.module.Mail
{
    /// <summary>
    /// The player's mail list as the client holds it.
    /// </summary>
    public class MailListInfoVo
    {
        public List<PMailBasicInfo> MailList = new List<PMailBasicInfo>();
    }
}
