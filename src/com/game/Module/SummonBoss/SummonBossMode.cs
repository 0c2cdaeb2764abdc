/*
 * Holds client-side state for summonable bosses and turns incoming data into cached lists plus
 * change events. The request and action methods write a module 47 message to a MemoryStream and
 * send it. The Update methods store boss lists by boss type, rank and track lists by seqId, and
 * formatted log strings by boss type, then call DataUpdate with one of the UPDATE_ codes that
 * views filter on. Boss list changes also recompute the two tip flags and push them to
 * ExperienceMode. Reward lookups read the SysSummonBossVo table and pick the entry for the
 * player's job.
 */
using com.game;
using com.game.consts;
using com.game.data;
using System.Collections.Generic;
using System.IO;
using com.game.utils;
using com.game.vo;
using com.game.manager;
using com.game.module.Experience;
using com.game.module.test;

namespace Com.Game.Module.SummonBoss
{
    public class SummonBossMode : BaseMode<SummonBossMode>
    {
        /// <summary>
        /// Event codes passed to DataUpdate. Listeners compare against these instance fields, so
        /// each must stay distinct.
        /// </summary>
        public readonly int UPDATE_WEAPON_BOSS_INFO = 1;
        public readonly int UPDATE_FASHION_BOSS_INFO = 2;
        public readonly int UPDATE_SUMMON_BOSS = 3;
        public readonly int UPDATE_AUCTION_BOSS = 4;
        public readonly int UPDATE_BOSS_RANK = 5;
        public readonly int UPDATE_BOSS_SUMMON_LOG = 6;

        /// <summary>
        /// Boss type keys used for bossInfos and bossSummonLogs and sent in requests.
        /// </summary>
        public const byte BossTypeWeapon = 1;
        public const byte BossTypeFashion = 2;

        /// <summary>
        /// Values of PSummonBoss.bossState. Only the first two count toward the tip flags.
        /// </summary>
        public const byte BossStateNotSummon = 1;   //未召唤
        public const byte BossStateAlive = 2;           //存活
        public const byte BossStateKilled = 3;          //已击杀
        public const byte BossStateFlee = 4;            //逃离

        public uint CurPrice; //当前Boss竞拍的出价

        private bool _showTipsWeapon = false;
        private bool _showTipsFashion = false;
        private float trackCd;

        /// <summary>
        /// Both the cached flag and the open-state check must hold, so a set flag stays hidden
        /// while the check fails.
        /// </summary>
        public bool ShowTipsWeapon { get { return _showTipsWeapon && OpenLevelLimitManager.CheckOpenState(56); } }
        public bool ShowTipsFashion { get { return _showTipsFashion && OpenLevelLimitManager.CheckOpenState(57); } }

        /// <summary>
        /// Keyed by boss type. Lists are stored as handed in, not copied.
        /// </summary>
        private Dictionary<byte, List<PCustomDataType.PSummonBoss>> bossInfos = new Dictionary<byte, List<PCustomDataType.PSummonBoss>>(); //1武器BOSS;2时装BOSS
        private Dictionary<uint, List<PCustomDataType.PSummonBossRank>> bossRanks = new Dictionary<uint, List<PCustomDataType.PSummonBossRank>>();   //Boss的伤害排行
        private Dictionary<uint, List<PCustomDataType.PSummonBossTrack>> bossTracks = new Dictionary<uint, List<PCustomDataType.PSummonBossTrack>>();   //Boss的出现和消失记录
        /// <summary>
        /// Keyed by boss type. Values are display strings already built by MakeSummonLog.
        /// </summary>
        private Dictionary<byte, List<string>> bossSummonLogs = new Dictionary<byte, List<string>>();

        /// <summary>
        /// Returns null rather than an empty list when nothing is cached for the key. The views
        /// treat null as not loaded yet.
        /// </summary>
        public List<PCustomDataType.PSummonBoss> GetSummonBoss(byte type)
        {
            if (bossInfos.ContainsKey(type))
            {
                return bossInfos[type];
            }
            return null;
        }

        public List<PCustomDataType.PSummonBossRank> GetBossRank(uint seqId)
        {
            if (bossRanks.ContainsKey(seqId))
            {
                return bossRanks[seqId];
            }
            return null;
        }

        public List<PCustomDataType.PSummonBossTrack> GetBossTrack(uint seqId)
        {
            if (bossTracks.ContainsKey(seqId))
            {
                return bossTracks[seqId];
            }
            return null;
        }

        public List<string> GetBossLog(byte type)
        {
            if (bossSummonLogs.ContainsKey(type))
            {
                return bossSummonLogs[type];
            }

            return null;
        }

        /// <summary>
        /// With bOverride, or with no existing entry, the new list replaces or becomes the cache
        /// entry; otherwise entries are merged by seqId. Example: cached [1001, 1002] and new
        /// [1002', 1003] give [1001, 1002', 1003], with 1002' written in place so order is kept.
        /// </summary>
        public void UpdateBossInfo(byte type, List<PCustomDataType.PSummonBoss> newList, bool bOverride)
        {
            if (bossInfos.ContainsKey(type))
            {
                if (bOverride)
                {
                    bossInfos[type] = newList;
                }
                else
                {
                    foreach (var boss in newList)
                    {
                        bool bAdd = true;
                        // A matching seqId is replaced in place and ends the scan. An unmatched
                        // boss is appended at the end.
                        for (int i=0; i<bossInfos[type].Count; i++)
                        {
                            if (bossInfos[type][i].seqId == boss.seqId)
                            {
                                bossInfos[type][i] = boss;
                                bAdd = false;
                                break;
                            }
                        }
                        if (bAdd)
                        {
                            bossInfos[type].Add(boss);
                        }
                    }
                }
            }
            else
            {
                bossInfos.Add(type, newList);
            }

            // Tips are recomputed for both types on every update, not just for the type that
            // changed.
            UpdateTips();
            // Any type other than BossTypeWeapon raises the fashion code.
            if (type == SummonBossMode.BossTypeWeapon)
            {
                DataUpdate(UPDATE_WEAPON_BOSS_INFO);
            }
            else 
            {
                DataUpdate(UPDATE_FASHION_BOSS_INFO); 
            }
        }

        /// <summary>
        /// A type's flag is true when at least one boss is not yet summoned or still alive and has
        /// restEnterTimes above zero; the first such boss ends that loop. The results go to
        /// ExperienceMode with code 1 through the gated properties.
        /// </summary>
        private void UpdateTips()
        {
            _showTipsWeapon = false;
            if (bossInfos.ContainsKey(BossTypeWeapon))
            {
                for (int i = 0; i < bossInfos[BossTypeWeapon].Count; i++)
                {
                    if (bossInfos[BossTypeWeapon][i].bossState == BossStateNotSummon || bossInfos[BossTypeWeapon][i].bossState == BossStateAlive)
                    {
                        if (bossInfos[BossTypeWeapon][i].restEnterTimes > 0)
                        {
                            _showTipsWeapon = true;
                            break;
                        }
                    }
                }
            }

            _showTipsFashion = false;
            if (bossInfos.ContainsKey(BossTypeFashion))
            {
                for (int i = 0; i < bossInfos[BossTypeFashion].Count; i++)
                {
                    if (bossInfos[BossTypeFashion][i].bossState == BossStateNotSummon || bossInfos[BossTypeFashion][i].bossState == BossStateAlive)
                    {
                        if (bossInfos[BossTypeFashion][i].restEnterTimes > 0)
                        {
                            _showTipsFashion = true;
                            break;
                        }
                    }
                }
            }

            Singleton<ExperienceMode>.Instance.DataUpdateWithParam(1, new ExperienceActBtnUpdateEvent(ExperienceView.ExperienceItemType.SUMMON_WEAPON_BOSS, ShowTipsWeapon));
            Singleton<ExperienceMode>.Instance.DataUpdateWithParam(1, new ExperienceActBtnUpdateEvent(ExperienceView.ExperienceItemType.SUMMON_FASHION_BOSS, ShowTipsFashion));
        }

        public void UpdateSummonBoss(uint seqId)
        {
            var boss = BaseDataMgr.instance.GetDataById<SysSummonBossVo>(seqId);
            DataUpdate(UPDATE_SUMMON_BOSS);
        }

        public void UpdateAuctionBoss(uint seqId, uint price)
        {
            DataUpdate(UPDATE_AUCTION_BOSS);
        }

        /// <summary>
        /// Replaces the whole rank list for message.seqId; there is no merge.
        /// </summary>
        public void UpdateBossRank(Proto.SummonBossRankMsg_47_5 message)
        {
            if (bossRanks.ContainsKey(message.seqId))
            {
                bossRanks[message.seqId] = message.rankList;
            }
            else
            {
                bossRanks.Add(message.seqId, message.rankList);
            }
            DataUpdate(UPDATE_BOSS_RANK);
        }

        /// <summary>
        /// Sorts tracks by start hour before caching, then raises UPDATE_BOSS_RANK, the code
        /// SummonBossRankView listens for when it draws track rows.
        /// </summary>
        public void UpdateBossTrack(Proto.SummonBossTrackMsg_47_8 message)
        {
            message.trackList.Sort(SortTrack);
            if (bossTracks.ContainsKey(message.seqId))
            {
                bossTracks[message.seqId] = message.trackList;
            }
            else
            {
                bossTracks.Add(message.seqId, message.trackList);
            }
            DataUpdate(UPDATE_BOSS_RANK);
        }

        /// <summary>
        /// Compares the start hour only. Tracks within the same hour compare equal, so this
        /// comparer leaves their relative order undefined.
        /// </summary>
        private int SortTrack(PCustomDataType.PSummonBossTrack left, PCustomDataType.PSummonBossTrack right)
        {
            if (left.bHour < right.bHour) { return -1; }
            else if (left.bHour > right.bHour) { return 1; }
            else { return 0; }
        }

        /// <summary>
        /// Replaces the cached strings for message.type with a freshly formatted list.
        /// </summary>
        public void UpdateSummonLogs(Proto.SummonBossLogMsg_47_6 message)
        {
            if (bossSummonLogs.ContainsKey(message.type))
            {
                bossSummonLogs[message.type] = MakeSummonLog(message.list);
            }
            else
            {
                bossSummonLogs.Add(message.type, MakeSummonLog(message.list));
            }
            DataUpdate(UPDATE_BOSS_SUMMON_LOG);
        }

        /// <summary>
        /// Each log entry yields zero, one or two strings: one when it has a reward and one when it
        /// has a first reward. Only the first element of each reward list is used. The result can
        /// therefore be longer or shorter than the input, and the history view's rows follow these
        /// strings, not the log entries.
        /// </summary>
        private List<string> MakeSummonLog(List<PCustomDataType.PSummonLog> list)
        {
            List<string> result = new List<string>();

            for (int i = 0; i < list.Count; i++)
            {
                string str = string.Empty;
                var summonBoss = BaseDataMgr.instance.GetDataById<SysSummonBossVo>(list[i].seqId);
                var monster = BaseDataMgr.instance.GetDataById<SysMonsterVo>((uint)summonBoss.monster);
                if (list[i].reward.Count > 0)
                {
                    var reward = BaseDataMgr.instance.GetDataById<SysItemVo>(list[i].reward[0].key);
                    // Hour and minute are zero-padded, so 9 and 5 show as 09:05.
                    str = ColorUtils.GetColorText("[03cc04]", list[i].name) + LanguageManager.GetWord("SummonBossMode_500") + ColorUtils.GetColorText("[03cc04]", PaddingZero(list[i].hour.ToString(), 2) + ":" + PaddingZero(list[i].min.ToString(), 2)) + LanguageManager.GetWord("SummonBossMode_600") + ColorUtils.GetColorText("[FF0000]", monster.name) + LanguageManager.GetWord("SummonBossMode_700") + ColorUtils.GetColorText("[03cc04]", list[i].reward[0].val.ToString()) + LanguageManager.GetWord("SummonBossMode_800") + ColorUtils.GetColorText("[FF7800]", reward.name);
                    result.Add(str);
                }
                if (list[i].firstReward.Count > 0)
                {
                    var firstReward = BaseDataMgr.instance.GetDataById<SysItemVo>(list[i].firstReward[0].key);
                    str = LanguageManager.GetWord("SummonBossMode_1300") + ColorUtils.GetColorText("[03cc04]", LanguageManager.GetWord("SummonBossMode_1400")) + ColorUtils.GetColorText("[FF0000]", monster.name) + ColorUtils.GetColorText("[FFFFFF]", LanguageManager.GetWord("SummonBossMode_1500")) + "：" + ColorUtils.GetColorText("[03cc04]", list[i].firstReward[0].val.ToString()) + LanguageManager.GetWord("SummonBossMode_1600") + ColorUtils.GetColorText("[FF7800]", firstReward.name);
                    result.Add(str);
                }
            }

            return result;
        }

        /// <summary>
        /// The reward string is parsed into ints laid out as item id and count pairs, one pair per
        /// job. For job 2 the pair is at indices 2 and 3; if the array is too short, the missing
        /// output stays 0.
        /// </summary>
        public void GetBossReward(uint seqId, bool isFirst, out int itemId, out int itemNum)
        {
            itemId = 0;
            itemNum = 0;
            var summonBoss = BaseDataMgr.instance.GetDataById<SysSummonBossVo>(seqId);
            int[] rewards;
            if (isFirst)
            {
                rewards = StringUtils.GetArrayStringToInt(summonBoss.first_reward);
            }
            else
            {
                rewards = StringUtils.GetArrayStringToInt(summonBoss.summon_reward);
            }
            if (rewards.Length > (MeVo.instance.job-1) * 2)
            {
                itemId = rewards[(MeVo.instance.job - 1) * 2];
            }
            if (rewards.Length > (MeVo.instance.job - 1) * 2 + 1)
            {
                itemNum = rewards[(MeVo.instance.job - 1) * 2 + 1];
            }
        }

        /// <summary>
        /// drop_debris holds one value per job, so job 3 reads index 2. A shorter array returns 0.
        /// </summary>
        public int GetDropReward(uint seqId)
        {
            var summonBoss = BaseDataMgr.instance.GetDataById<SysSummonBossVo>(seqId);
            int[] drops = StringUtils.GetArrayStringToInt(summonBoss.drop_debris);
            if (drops.Length > MeVo.instance.job - 1)
            {
                return drops[MeVo.instance.job - 1];
            }

            return 0;
        }

        /// <summary>
        /// 召唤Boss拉取信息
        /// </summary>
        public void RequestSummonBossInfo(byte type)
        {
            // Returns without sending when the type's open-state check (56 for weapon, 57 for
            // fashion) fails, so no info request goes out for a locked type.
            if (type == SummonBossMode.BossTypeWeapon && !OpenLevelLimitManager.CheckOpenState(56))
            {
                return;
            }
            if (type == SummonBossMode.BossTypeFashion && !OpenLevelLimitManager.CheckOpenState(57))
            {
                return;
            }
            MemoryStream ms = new MemoryStream();
            Proto.Module_47.write_47_1(ms, type);
            AppNet.gameNet.send(ms, 47, 1);
        }

        /// <summary>
        /// 召唤Boss
        /// </summary>
        public void DoSummonBoss(uint seqId)
        {
            // Only sends the request; nothing is cached here.
            MemoryStream ms = new MemoryStream();
            Proto.Module_47.write_47_2(ms, seqId);
            AppNet.gameNet.send(ms, 47, 2);
        }

        /// <summary>
        /// 竞拍
        /// </summary>
        public void DoAuctionBoss(uint seqId, uint price)
        {
            MemoryStream ms = new MemoryStream();
            Proto.Module_47.write_47_3(ms, seqId, price);
            AppNet.gameNet.send(ms, 47, 3);
        }

        /// <summary>
        /// 出现和消失记录
        /// </summary>
        public void RequestBossTrack(uint seqId)
        {
            MemoryStream ms = new MemoryStream();
            Proto.Module_47.write_47_8(ms, seqId);
            AppNet.gameNet.send(ms, 47, 8);
        }

        /// <summary>
        /// 召唤记录
        /// </summary>
        public void RequestSummonLog(byte type)
        {
            // Called by SummonBossHistoryView when it opens. The log cache changes only when
            // UpdateSummonLogs runs.
            MemoryStream ms = new MemoryStream();
            Proto.Module_47.write_47_6(ms, type);
            AppNet.gameNet.send(ms, 47, 6);
        }

        /// <summary>
        /// Fills seqId 1001 with ten identical rank entries for the local player. It raises no
        /// event, so open views do not redraw.
        /// </summary>
        public void TestRank()
        {
            List<PCustomDataType.PSummonBossRank> rankList = new List<PCustomDataType.PSummonBossRank>();
            for (int i = 0; i < 10; i++)
            {
                var rank = new PCustomDataType.PSummonBossRank();
                rank.roleId = MeVo.instance.Id;
                rank.name = MeVo.instance.Name;
                rank.rank = 1;
                rank.job = 1;
                rank.damage = 100;
                rank.level = 50;
                rankList.Add(rank);
            }
            if (bossRanks.ContainsKey(1001))
            {
                bossRanks[1001] = rankList;
            }
            else
            {
                bossRanks.Add(1001, rankList);
            }
        }

        /// <summary>
        /// Sets the weapon list to a single boss 1001 directly, bypassing UpdateBossInfo, so tips
        /// are not recomputed and no event fires.
        /// </summary>
        public void TestBossInfo()
        {
            List<PCustomDataType.PSummonBoss> newList = new List<PCustomDataType.PSummonBoss>();
            var boss = new PCustomDataType.PSummonBoss();
            boss.seqId = 1001;
            boss.todayFirst = 1;
            newList.Add(boss);

            if (bossInfos.ContainsKey(SummonBossMode.BossTypeWeapon))
            {
                bossInfos[SummonBossMode.BossTypeWeapon] = newList;
            }
            else
            {
                bossInfos.Add(SummonBossMode.BossTypeWeapon, newList);
            }
        }

        /// <summary>
        /// Left-pads with '0' up to len; longer strings pass through unchanged. ("7", 2) gives
        /// "07", and ("123", 2) stays "123".
        /// </summary>
        public static string PaddingZero(string str, int len = 2)
        {
            while (str.Length < len)
            {
                str = "0" + str;
            }
            return str;
        }

        /// <summary>
        /// True only on a map whose type is 6 and whose subtype is 3.
        /// </summary>
        public bool IsSummonBossMap()
        {
            return AppMap.Instance.mapParser.MapVo.type == 6 && AppMap.Instance.mapParser.MapVo.subtype == 3;
        }
    }
}
