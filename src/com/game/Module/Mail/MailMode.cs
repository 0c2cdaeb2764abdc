using com.game.module.test;

namespace com.game.module.Mail
{
    /// <summary>
    /// The mail module's data: the player's mail list (MailUtil looks mails up in it).
    /// </summary>
    public class MailMode : BaseMode<MailMode>
    {
        public MailListInfoVo MailListInfoVo = new MailListInfoVo();
    }
}
