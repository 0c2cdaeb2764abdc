/*
 * Routes the summon bosses' server replies to handlers: NetListener pairs each command string with
 * one Fun_47_x, which reads its message from the packet's stream and passes it on. Most replies go
 * to the SummonBossMode singleton, but the round reward opens SummonBossRewardView directly. The
 * summon and bid replies carry a code: a non-zero code shows the error and leaves the mode as it
 * was.
 */
using com.game;
using com.game.module.test;
using com.game.Public.Message;
using com.net.interfaces;
using Proto;

namespace Com.Game.Module.SummonBoss
{
    /// <summary>
    /// The summon bosses' replies: the bosses (47.1), a summon (47.2), a bid (47.3), a round's
    /// reward (47.4, shown in SummonBossRewardView), a damage ranking (47.5), the summon logs
    /// (47.6) and a boss's comings and goings (47.8).
    /// </summary>
    public class SummonBossControl : BaseControl<SummonBossControl>
    {
        /// <summary>
        /// Each string is bound to the handler of the same reply; a command with no entry here is
        /// never handled by this class.
        /// </summary>
        protected override void NetListener()
        {
            AppNet.main.addCMD("12033", Fun_47_1);
            AppNet.main.addCMD("12034", Fun_47_2);
            AppNet.main.addCMD("12035", Fun_47_3);
            AppNet.main.addCMD("12036", Fun_47_4);
            AppNet.main.addCMD("12037", Fun_47_5);
            AppNet.main.addCMD("12038", Fun_47_6);
            AppNet.main.addCMD("12040", Fun_47_8);
        }

        private void Fun_47_1(INetData data)
        {
            SummonBossInfoMsg_47_1 msg = new SummonBossInfoMsg_47_1();
            msg.read(data.GetMemoryStream());
            // bOverride is passed on unchanged; how the new list joins the old one is decided
            // inside UpdateBossInfo.
            Singleton<SummonBossMode>.Instance.UpdateBossInfo(msg.type, msg.list, msg.bOverride);
        }

        private void Fun_47_2(INetData data)
        {
            SummonBossSummonMsg_47_2 msg = new SummonBossSummonMsg_47_2();
            msg.read(data.GetMemoryStream());
            // A failed summon stops here, so the mode and its views see no change.
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
                return;
            }
            // On success only the new boss's seqId reaches the mode.
            Singleton<SummonBossMode>.Instance.UpdateSummonBoss(msg.seqId);
        }

        private void Fun_47_3(INetData data)
        {
            SummonBossAuctionMsg_47_3 msg = new SummonBossAuctionMsg_47_3();
            msg.read(data.GetMemoryStream());
            // As with a summon, a failed bid changes nothing in the mode.
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
                return;
            }
            // The mode gets the boss's seqId and the price of the accepted bid.
            Singleton<SummonBossMode>.Instance.UpdateAuctionBoss(msg.seqId, msg.price);
        }

        private void Fun_47_4(INetData data)
        {
            SummonBossRoundRewardMsg_47_4 msg = new SummonBossRoundRewardMsg_47_4();
            msg.read(data.GetMemoryStream());
            // The whole message goes to the view, not through the mode, so no mode field keeps the
            // reward.
            Singleton<SummonBossRewardView>.Instance.OpenView(msg);
        }

        private void Fun_47_5(INetData data)
        {
            SummonBossRankMsg_47_5 msg = new SummonBossRankMsg_47_5();
            msg.read(data.GetMemoryStream());
            Singleton<SummonBossMode>.Instance.UpdateBossRank(msg);
        }

        private void Fun_47_6(INetData data)
        {
            SummonBossLogMsg_47_6 msg = new SummonBossLogMsg_47_6();
            msg.read(data.GetMemoryStream());
            Singleton<SummonBossMode>.Instance.UpdateSummonLogs(msg);
        }

        private void Fun_47_8(INetData data)
        {
            SummonBossTrackMsg_47_8 msg = new SummonBossTrackMsg_47_8();
            msg.read(data.GetMemoryStream());
            Singleton<SummonBossMode>.Instance.UpdateBossTrack(msg);
        }
    }
}
