using System.Collections.Generic;
using Proto;
using com.game.manager;
using com.game.data;

namespace Com.Game.Module.Lottery
{
    /// <summary>
    /// 抽奖结果
    /// </summary>
    public class RewardItem
    {
        /// <summary>
        /// RewardId is one draw result's reward id, and Chance is that entry's chance value.
        /// </summary>
        public int RewardId;
        /// <summary>
        /// Nothing here limits Count, so zero or negative values pass through unchanged.
        /// </summary>
        public int Count;//物品数量
        public int Chance;

    }

    /// <summary>
    /// 返回数据对象存储
    /// </summary>
    public class LotteryDataItem
    {
        /// <summary>
        /// 今天抽卡剩余次数
        /// </summary>
        public int LotteryRemain;
        /// <summary>
        /// 魔心同品质消耗名
        /// </summary>
        public string StarName;
        /// <summary>
        /// 抽卡限制
        /// </summary>
        public int LotteryLimit;
        /// <summary>
        /// 魔心同品质消耗数量
        /// </summary>
        public int StarRemain;
        /// <summary>
        /// 魔心星级
        /// </summary>
        public int StarId;

        /// <summary>
        /// StarIcon is the only field of this class without a description.
        /// </summary>
        public int StarIcon;

        /// <summary>
        /// 魔心消耗 额
        /// </summary>
        public int StarNeeds;
        /// <summary>
        /// 奖励列表
        /// </summary>
        public IList<RewardItem> RewardList;
        /// <summary>
        /// 高级池奖励列表
        /// </summary>
        public IList<int> HighRewardList;
        /// <summary>
        /// 当前几个召唤道具列表
        /// </summary>
        public IList<uint> CurRewardList;
    }
    
}
