using System.Collections.Generic;
using com.game.module.SystemData;
using com.game.module.test;
using Proto;

namespace Com.Game.Module.TopList
{
    /// <summary>
    /// The ranking boards as far as their pages came in (20.1), one entry per board type (index
    /// type - 1), and the server-opening ranking event (its end time, 20.2). DataUpdate codes:
    /// UPDATE_RANK when a board's page came in, UPDATE_ACTIVITY (110) when the event changed.
    /// </summary>
    public class RankMode : BaseMode<RankMode>
    {
        public const int UPDATE_RANK = 1;
        public const int UPDATE_ACTIVITY = 110;
        /// <summary>The board types: 1 level, 2 fight value, 3 guild, 4 realm, 5 charm, 6 pet.</summary>
        public const int TYPE_COUNT = 6;

        /// <summary>Each board's rows so far (its pages joined), null until its first page came in.</summary>
        public List<RankInfoMsg_20_1> rankInfoDataList = new List<RankInfoMsg_20_1>(new RankInfoMsg_20_1[TYPE_COUNT]);

        /// <summary>The page of the last board that came in.</summary>
        public RankInfoMsg_20_1 lastRankInfo;

        private int activityEndTime;

        /// <summary>True while there is a server-opening ranking event (running or just ended).</summary>
        public bool IsShow
        {
            get { return activityEndTime > 0; }
        }

        /// <summary>The seconds left until the ranking event ends, 0 once it has.</summary>
        public float CountdownTime
        {
            get { return System.Math.Max(0, activityEndTime - ServerTime.Instance.Timestamp); }
        }

        /// <summary>A page of a board came in: the first page replaces the board, a later one is added to it.</summary>
        public void UpdateRankInfo(RankInfoMsg_20_1 msg)
        {
            RankInfoMsg_20_1 old = rankInfoDataList[msg.type - 1];
            if (old != null && msg.page > old.page)
            {
                old.info.AddRange(msg.info);
                old.page = msg.page;
                old.pageSum = msg.pageSum;
                old.pos = msg.pos;
                msg = old;
            }
            rankInfoDataList[msg.type - 1] = msg;
            lastRankInfo = msg;
            DataUpdate(UPDATE_RANK);
        }

        /// <summary>Forgets every board, so that each is asked for again.</summary>
        public void ClearRankInfo()
        {
            for (int i = 0; i < TYPE_COUNT; i++)
            {
                rankInfoDataList[i] = null;
            }
        }

        /// <summary>The ranking event ends at endTime (Unix seconds; 0: there is none).</summary>
        public void SetActivityEndTime(int endTime)
        {
            activityEndTime = endTime;
            DataUpdate(UPDATE_ACTIVITY);
        }
    }
}
