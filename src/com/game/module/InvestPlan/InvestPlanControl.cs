using System.IO;
using com.game.module.test;
using Proto;

namespace com.game.module.InvestPlan
{
    /// <summary>The investment plan and reward requests (module 33).</summary>
    public class InvestPlanControl : BaseControl<InvestPlanControl>
    {
        /// <summary>Asks the reward of a post to the player's social page, by its FacebookShareType.</summary>
        public void GetFacebookReward(byte type)
        {
            MemoryStream stream = new MemoryStream();
            Module_33.write_33_2(stream, type);
            AppNet.gameNet.send(stream, 33, 2);
        }
    }
}
