/*
 * Starts the game's feature controllers in two phases through one shared AppFacde instance. Init
 * reads the Instance of each Singleton controller in turn. InitAfterIntoScene reads a further set,
 * then sends requests for data such as medals, buffs, gifts, pay records and team copy info. When
 * it is not a reconnect and the run mode is nonzero, it also reports the player's profile to the
 * SDK. BuffControl and MallControl are first read and later called with requests.
 */
using Assets.Scripts.com.game.module.Alchemy.Polish;
using Assets.Scripts.com.game.module.Alchemy.Wing;
using Assets.Scripts.com.game.module.Flower;
using Assets.Scripts.com.game.module.StateLevel;
using com.game.module.test;
using com.game.consts;
using com.game.module.login;
using com.game.module.map;
using Com.Game.Module.Role;
using com.game.start;
using com.game.vo;
using Com.Game.Module.Activity;
using Com.Game.Module.Arena;
using Com.Game.Module.Boss;
using Com.Game.Module.GoldBox;
using Com.Game.Module.GoldHit;
using Com.Game.Module.GoldSilverIsland;
using Com.Game.Module.LuckWand;
using Com.Game.Module.Treasure;
using Com.Game.Module.Copy;
using com.game.module.DailyGoal;
using Com.Game.Module.ClimbTower;
using Com.Game.Module.Buff;
using Com.Game.Module.Chat;
using com.game.module.Mail;
using Com.Game.Module.PvpDuel;
using com.game.module.Quiz;
using com.game.module.Store;
using Com.Game.Module.SystemSetting;
using Com.Game.Module.Trump;
using Com.Game.Module.TopList;
using Com.Game.Module.LuckDraw;
using Assets.Scripts.com.game.module.VIP;
using Com.Game.Module.Guild;
using Com.Game.Module.Guild.GuildBoss;
using Com.Game.Module.Equip;
using Com.Game.Module.FiveRefine;
using com.game.module.tiangong;
using com.game.module.LoginAward;
using com.game.module.GiftLuckyRoulette;
using Com.Game.Module.GuardShengZong;
using Com.Game.Module.SummonBoss;
using Com.Game.Module.TeamCopy;
using Com.Game.Module.Adventure;
using Com.Game.Module.Exploration;
using Com.Game.Module.Medal;
using Com.Game.Module.Friend;
using com.game.module.Mall;
using Com.Game.Module.Exchange;
using com.game.module.Task;
using com.game.module.InvestPlan;

namespace com.game
{
    public class AppFacde
    {
        /// <summary>
        /// The class holds no state, so this instance only serves as the way to reach Init and
        /// InitAfterIntoScene.
        /// </summary>
        public static readonly AppFacde instance = new AppFacde();

        /// <summary>
        /// Each line reads a controller's Instance and discards the ToString result, so the line
        /// exists only for whatever reading Instance sets up. The order here is the order in which
        /// those set-ups run.
        /// </summary>
        public void Init()
        {
            Singleton<MapControl>.Instance.ToString();
            Singleton<LoginControl>.Instance.ToString();

            Singleton<GoodsControl>.Instance.ToString();
            Singleton<RoleControl>.Instance.ToString();
            Singleton<ClosetControl>.Instance.ToString();
            Singleton<Equip1Control>.Instance.ToString();
            Singleton<AwardControl>.Instance.ToString();
            Singleton<ChatControl>.Instance.ToString();
            Singleton<MailControl>.Instance.ToString();
            Singleton<StoreControl>.Instance.ToString();
            Singleton<SystemSettingControl>.Instance.ToString();
            Singleton<ArenaControl>.Instance.ToString();

            Singleton<BossControl>.Instance.ToString();
            Singleton<GoldBoxControl>.Instance.ToString();
            Singleton<GoldHitControl>.Instance.ToString();
            Singleton<GoldSilverIslandControl>.Instance.ToString();
            Singleton<LuckWandControl>.Instance.ToString();
            Singleton<TreasureControl>.Instance.ToString();
            Singleton<ActivityControl>.Instance.ToString();
            Singleton<GuildControl>.Instance.ToString();
            Singleton<VIPControl>.Instance.ToString();

            Singleton<LuckDrawControl>.Instance.ToString();
            Singleton<BuffControl>.Instance.ToString();
            Singleton<ClimbTowerControl>.Instance.ToString(); //初始化天空竞技场活动
            Singleton<PVPDuelControl>.Instance.ToString(); //初始化本服竞技场活动
            Singleton<AdventureControl>.Instance.ToString(); //初始化冒险岛活动
            Singleton<TrumpChoiceControl>.Instance.ToString();
            Singleton<GuardControl>.Instance.ToString();
            Singleton<DailyGoalControl>.Instance.ToString();
            Singleton<LoginAwardControl>.Instance.ToString();
            Singleton<RankControl>.Instance.ToString();
            Singleton<QuizControl>.Instance.ToString(); // 答题

            Singleton<GuildBossControl>.Instance.ToString();
            Singleton<SummonBossControl>.Instance.ToString();
            Singleton<FiveRefineControl>.Instance.ToString();
            Singleton<TianGongControl>.Instance.ToString(); //初始化天公抽奖活动

            Singleton<GiftLuckyRouletteControl>.Instance.ToString();

            Singleton<TeamCopyControl>.Instance.ToString();

            Singleton<WingControl>.Instance.ToString();
            Singleton<RuneControl>.Instance.ToString();
            Singleton<FlowerControl>.Instance.ToString();
        }

        /// <summary>
        /// The plain Instance reads come first, so those controllers are set up before the request
        /// calls further down. MallControl, for example, is read here before RequestFirstPayInfo is
        /// called on it.
        /// </summary>
        public void InitAfterIntoScene()
        {

            Singleton<CopyControl>.Instance.ToString(); //init copyContor
            Singleton<MallControl>.Instance.ToString();
            Singleton<TaskControl>.Instance.ToString();

            Singleton<TrumpControl>.Instance.ToString();
            Singleton<SkillControl>.Instance.ToString();

            Singleton<FriendControl>.Instance.ToString();
            Singleton<ExchangeControl>.Instance.ToString();
            Singleton<ExplorationControl>.Instance.ToString();

            Singleton<PolishControl>.Instance.ToString();

            // From here on, the calls do work instead of only reading Instance. BuffControl was
            // already read in Init, so RequestBuffList goes to the instance Init touched.
            Singleton<MedalControl>.Instance.RequestMedalInfo();
            Singleton<BuffControl>.Instance.RequestBuffList();
            Singleton<StateLevelControl>.Instance.requestLevelInfo();

            //// 请求在线礼包信息
            Singleton<ActivityMode>.Instance.ApplyOnlineGiftInfo();

            //查询是否最后测试模式
            Singleton<ActivityMode>.Instance.QueryTestMode();

            // 请求玩家等级礼包信息
            Singleton<ActivityMode>.Instance.ApplyLevelGiftInfo();

            Singleton<MallControl>.Instance.RequestFirstPayInfo();

            Singleton<InvestPlanControl>.Instance.RequestInvestPlanInfo();

            Singleton<InvestPlanControl>.Instance.RequestActivitiesInfo();    //投资计划记录数据

            Singleton<InvestPlanControl>.Instance.RequestHaoliInfo();     //领取元宝记录数据

            Singleton<MallMode>.Instance.ApplyPlayerPayInfo();   //充值记录


            Singleton<TeamCopyMode>.Instance.GetTeamCopyInfo();



            // The SDK report runs only when both conditions hold. For example, a first login with
            // RunMode 1 reports, while a reconnect or RunMode 0 does not.
            if (!Main.isReConnect && AppStart.RunMode != 0)
            {
                // Only the 360 channel gets the score upload, with "0" as the first argument and
                // the level sent as a string.
                if (Main.MySDKManager.SDKType == Assets.Plugins.SDKManager.SDKChannelConstants.SDK_360)
                {
                    Main.MySDKManager.SDKUploadScore("0", MeVo.instance.Level.ToString());
                }

                // Builds the scene-entry payload as a LitJson object, which is serialised to one
                // JSON string for SDKEnterScene.
                LitJson.JsonData sceneJson = new LitJson.JsonData();
                sceneJson["roleName"] = MeVo.instance.Name;
                sceneJson["level"] = MeVo.instance.Level;
                // The casts turn the MeVo values into double, long and int, the numeric types
                // LitJson's JsonData holds, so each of these fields is written as a JSON number.
                sceneJson["roleId"] = (double)MeVo.instance.Id;
                sceneJson["diamond"] = (long)MeVo.instance.diamond;
                sceneJson["vipLevel"] = (int)MeVo.instance.vip;
                sceneJson["serverId"] = (long)MeVo.instance.serverId;
                sceneJson["serverName"] = Singleton<LoginMode>.Instance.serverName;
                sceneJson["guildName"] = MeVo.instance.guildName;
                Main.MySDKManager.SDKEnterScene(LitJson.JsonMapper.ToJson(sceneJson));

            }

            // This call sits outside the reconnect check, so it runs on every call of this method,
            // reconnects included.
            AppNet.main.DoCommitTecentMidInfo();
        }

    }
}
