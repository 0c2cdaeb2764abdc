using System.IO;
using com.game.module.test;
using com.net.interfaces;
using Proto;

namespace com.game.module.InvestPlan
{
    /// <summary>
    /// The investment plan and reward requests (module 33): the plan's days (33.1, answered into
    /// InvestPlanMode), its purchase records (33.3) and the diamond gifts' records (33.5).
    /// </summary>
    public class InvestPlanControl : BaseControl<InvestPlanControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("8449", Fun_33_1);
        }

        /// <summary>Asks the reward of a post to the player's social page, by its FacebookShareType.</summary>
        public void GetFacebookReward(byte type)
        {
            MemoryStream stream = new MemoryStream();
            Module_33.write_33_2(stream, type);
            AppNet.gameNet.send(stream, 33, 2);
        }

        /// <summary>Asks the investment plan's days (33.1).</summary>
        public void RequestInvestPlanInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_33.write_33_1(stream);
            AppNet.gameNet.send(stream, 33, 1);
        }

        /// <summary>Asks the records of the plan's purchases (33.3).</summary>
        public void RequestActivitiesInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_33.write_33_3(stream);
            AppNet.gameNet.send(stream, 33, 3);
        }

        /// <summary>Asks the records of the diamonds taken (33.5).</summary>
        public void RequestHaoliInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_33.write_33_5(stream);
            AppNet.gameNet.send(stream, 33, 5);
        }

        private void Fun_33_1(INetData data)
        {
            InvestPlanInfoMsg_33_1 msg = new InvestPlanInfoMsg_33_1();
            msg.read(data.GetMemoryStream());
            Singleton<InvestPlanMode>.Instance.UpdateInfo(msg.days);
        }
    }
}
