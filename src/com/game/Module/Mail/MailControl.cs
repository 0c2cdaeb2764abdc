/*
 * Registers the mail replies under their command keys. The list (18.1) replaces MailMode's list;
 * the read answer (18.2) marks the mail read through SetRead, which fires UPDATE_LIST.
 */
using com.game.module.test;
using com.game.Public.Message;
using com.net.interfaces;
using Proto;

namespace com.game.module.Mail
{
    /// <summary>The network side of the mail (module 18): the list (18.1) and the answer to reading a mail (18.2).</summary>
    public class MailControl : BaseControl<MailControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("4609", Fun_18_1);
            AppNet.main.addCMD("4610", Fun_18_2);
        }

        private void Fun_18_1(INetData data)
        {
            MailListMsg_18_1 msg = new MailListMsg_18_1();
            msg.read(data.GetMemoryStream());
            Singleton<MailMode>.Instance.UpdateMailList(msg.mailList);
        }

        private void Fun_18_2(INetData data)
        {
            MailReadMsg_18_2 msg = new MailReadMsg_18_2();
            msg.read(data.GetMemoryStream());
            // A nonzero code shows the error, and SetRead is skipped, so the mail stays unread on
            // the client.
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
                return;
            }
            Singleton<MailMode>.Instance.SetRead(msg.id);
        }
    }
}
