/*
 * Sends the two sign-in requests and holds the last 29.3 reply. Replies come back through
 * LoginAwardControl, which calls UpdateSignInfo or GetSignAwardSucc, and each raises its
 * DataUpdate code for listeners. signInfo starts null, so nothing is known until a 29.3 reply
 * arrives.
 */
using System.IO;
using com.game.module.test;
using Proto;

namespace com.game.module.LoginAward
{
    /// <summary>
    /// The monthly sign-in: the server's sign-in state (UPDATE_SIGN) and today's reward claimed
    /// (UPDATE_GETSIGNREAWARD).
    /// </summary>
    public class LoginAwardMode : BaseMode<LoginAwardMode>
    {
        public readonly int UPDATE_SIGN = 1;
        public readonly int UPDATE_GETSIGNREAWARD = 2;

        public GiftSignInfoMsg_29_3 signInfo;

        /// <summary>True while today has a reward to claim.</summary>
        public override bool ShowTips
        {
            // No red dot shows before the first 29.3 reply has been stored.
            get { return signInfo != null && signInfo.status != 3; }
        }

        public void ApplySignInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_29.write_29_3(stream);
            AppNet.gameNet.send(stream, 29, 3);
        }

        public void ApplyGetSignAward()
        {
            MemoryStream stream = new MemoryStream();
            Module_29.write_29_4(stream);
            AppNet.gameNet.send(stream, 29, 4);
        }

        public void UpdateSignInfo(GiftSignInfoMsg_29_3 msg)
        {
            signInfo = msg;
            DataUpdate(UPDATE_SIGN);
        }

        public void GetSignAwardSucc()
        {
            // signInfo keeps its old status here, so ShowTips stays as it was until UpdateSignInfo
            // stores a new reply.
            DataUpdate(UPDATE_GETSIGNREAWARD);
        }
    }
}
