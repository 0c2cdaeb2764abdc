/*
 * Turns the two sign-in replies into LoginAwardMode calls. The state reply is stored there and
 * announced. The claim reply either announces the claim or shows the server's error.
 */
using com.game.module.test;
using com.game.Public.Message;
using com.net.interfaces;
using Proto;

namespace com.game.module.LoginAward
{
    /// <summary>The sign-in's replies: the month's state (29.3) and today's reward claimed (29.4).</summary>
    public class LoginAwardControl : BaseControl<LoginAwardControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("7427", Fun_29_3);
            AppNet.main.addCMD("7428", Fun_29_4);
        }

        private void Fun_29_3(INetData data)
        {
            GiftSignInfoMsg_29_3 msg = new GiftSignInfoMsg_29_3();
            msg.read(data.GetMemoryStream());
            LoginAwardMode.Instance.UpdateSignInfo(msg);
        }

        private void Fun_29_4(INetData data)
        {
            GiftGetSignAwardMsg_29_4 msg = new GiftGetSignAwardMsg_29_4();
            msg.read(data.GetMemoryStream());
            // Code 0 means success. Any other code goes to the error popup, leaves the mode
            // untouched and fires no UPDATE_GETSIGNREAWARD.
            if (msg.code == 0)
            {
                LoginAwardMode.Instance.GetSignAwardSucc();
            }
            else
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }
    }
}
