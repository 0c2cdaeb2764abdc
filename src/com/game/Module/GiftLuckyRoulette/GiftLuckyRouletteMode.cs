using System.Collections.Generic;
using System.IO;
using com.game.module.test;
using PCustomDataType;
using Proto;

namespace com.game.module.GiftLuckyRoulette
{
    /// <summary>
    /// The lucky roulettes: those running (UPDATE_INFO), the one on show, the last spin's result
    /// (UPDATE_OPEN, with the reply) and the latest wins, newest first (UPDATE_LOG). While the
    /// screen is open the wins are asked for every LOG_INTERVAL seconds.
    /// </summary>
    public class GiftLuckyRouletteMode : BaseMode<GiftLuckyRouletteMode>
    {
        public const int UPDATE_INFO = 1002;
        public const int UPDATE_OPEN = 1003;
        public const int UPDATE_LOG = 1004;
        public const float LOG_INTERVAL = 10f;

        public List<PLuckyRoulette> infoList = new List<PLuckyRoulette>();
        public PLuckyRoulette currRouletteVO;
        public GiftLuckyRouletteOpenMsg_29_36 currReward;
        public List<RouletteRewardLogVO> rewardLogList = new List<RouletteRewardLogVO>();

        private readonly vp_Timer.Handle logTimer = new vp_Timer.Handle();

        public int ActivityNum
        {
            get { return infoList.Count; }
        }

        /// <summary>True while a roulette has spins left.</summary>
        public override bool ShowTips
        {
            get { return infoList.Exists(vo => vo.count > 0); }
        }

        public void UpdateInfo(List<PLuckyRoulette> list)
        {
            infoList = list;
            DataUpdateWithParam(UPDATE_INFO, null);
        }

        public void UpdateOpen(GiftLuckyRouletteOpenMsg_29_36 msg)
        {
            currReward = msg;
            DataUpdateWithParam(UPDATE_OPEN, msg);
        }

        /// <summary>The wins on the roulette on show replace the list.</summary>
        public void UpdateLog(GiftLuckyRouletteLogMsg_29_37 msg)
        {
            if (currRouletteVO != null && msg.id == currRouletteVO.id)
            {
                rewardLogList = msg.list;
                DataUpdateWithParam(UPDATE_LOG, null);
            }
        }

        /// <summary>The wheel's slot of the goods won: the slot with that goods and count, else with that goods, else 0.</summary>
        public int getRewardIndexById(PLuckyRoulette vo, uint goodsid, uint num)
        {
            int index = vo.reward.FindIndex(pkv => pkv.key == goodsid && pkv.val == num);
            if (index < 0)
            {
                index = vo.reward.FindIndex(pkv => pkv.key == goodsid);
            }
            return index < 0 ? 0 : index;
        }

        public void AddLog(string playerName, uint goodsid, uint num)
        {
            rewardLogList.Insert(0, new RouletteRewardLogVO { playerName = playerName, goodsID = goodsid, num = num });
        }

        /// <summary>Asks for the wins on the roulette on show now, and again every LOG_INTERVAL seconds.</summary>
        public void StartRandomLogInterval()
        {
            vp_Timer.In(0, ApplyLog, 0, LOG_INTERVAL, logTimer);
        }

        public void StopRandomLogInterval()
        {
            logTimer.Cancel();
        }

        private void ApplyLog()
        {
            if (currRouletteVO != null)
            {
                MemoryStream stream = new MemoryStream();
                Module_29.write_29_37(stream, currRouletteVO.id);
                AppNet.gameNet.send(stream, 29, 37);
            }
        }
    }
}
