using System.Collections.Generic;
using com.game.module.test;
using PCustomDataType;

namespace com.game.module.InvestPlan
{
    /// <summary>
    /// The investment plan's days as the server last sent them (33.1). Its red dot shows while a
    /// day's reward waits to be taken; once every day's reward is taken (AllGet) the plan is over.
    /// </summary>
    public class InvestPlanMode : BaseMode<InvestPlanMode>
    {
        /// <summary>A day's state: its reward can be taken, or was taken.</summary>
        public const uint CAN_TAKE = 1;
        public const uint TAKEN = 2;

        /// <summary>The DataUpdate code of new plan days.</summary>
        public const int UPDATE_INFO = 1;

        /// <summary>Each day's id (key) and state (val).</summary>
        public List<PKeyValue> days = new List<PKeyValue>();

        public void UpdateInfo(List<PKeyValue> list)
        {
            days = list;
            DataUpdate(UPDATE_INFO);
        }

        public bool AllGet
        {
            get { return days.Count > 0 && days.TrueForAll(delegate(PKeyValue day) { return day.val == TAKEN; }); }
        }

        public override bool ShowTips
        {
            get { return days.Exists(delegate(PKeyValue day) { return day.val == CAN_TAKE; }); }
        }
    }
}
