using System.IO;
using com.game;
using com.game.manager;
using com.game.module.SystemData;
using com.game.module.test;
using Proto;

namespace Com.Game.Module.Boss
{
    /// <summary>
    /// The world boss: the entries left, whether it is dead, the wait before it can be entered, the
    /// activity's time, the morale boosts, and its damage ranking.
    /// </summary>
    public class BossMode : BaseMode<BossMode>
    {
        public readonly int UPDATE_START = 1;
        public readonly int UPDATE_HURT_RANK = 2;
        public readonly int UPDATE_GUWU_INFO = 3;

        public byte RestTimes { get; private set; }
        public bool isDie { get; private set; }
        /// <summary>"20:00-20:30".</summary>
        public string ActivityTime { get; private set; }
        public byte GuwuCount { get; private set; }
        public uint GuwuCost { get; private set; }
        public uint MapId { get; private set; }
        public WorldBossTopRankMsg_22_3 hurtRank { get; private set; }

        private int restEndTimestamp;

        /// <summary>Seconds before the boss can be entered again (0 or less: now).</summary>
        public int RestTimeLeft
        {
            get { return restEndTimestamp - ServerTime.Instance.Timestamp; }
        }

        /// <summary>The boss can be fought now: entries left, alive, no wait, and open at the player's level.</summary>
        public override bool ShowTips
        {
            get { return RestTimes > 0 && !isDie && RestTimeLeft <= 0 && OpenLevelLimitManager.CheckOpenState(45); }
        }

        public void UpdateInfo(WorldBossInfoMsg_22_1 msg)
        {
            RestTimes = msg.restTimes;
            isDie = msg.isDie;
            restEndTimestamp = ServerTime.Instance.Timestamp + msg.restTimeLeft;
            ActivityTime = msg.activityTime;
            GuwuCount = msg.guwuCount;
            GuwuCost = msg.guwuCost;
            MapId = msg.mapId;
            DataUpdate(UPDATE_START);
        }

        public void UpdateHurtRank(WorldBossTopRankMsg_22_3 msg)
        {
            hurtRank = msg;
            DataUpdate(UPDATE_HURT_RANK);
        }

        public void UpdateGuwu(byte count)
        {
            GuwuCount = count;
            DataUpdate(UPDATE_GUWU_INFO);
        }

        /// <summary>Asks for the damage ranking (22.3).</summary>
        public void GetTopRank()
        {
            MemoryStream stream = new MemoryStream();
            Module_22.write_22_3(stream);
            AppNet.gameNet.send(stream, 22, 3);
        }

        /// <summary>Buys a morale boost (22.4) for GuwuCost.</summary>
        public void GuWu()
        {
            MemoryStream stream = new MemoryStream();
            Module_22.write_22_4(stream);
            AppNet.gameNet.send(stream, 22, 4);
        }
    }
}
