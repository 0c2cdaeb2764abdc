/*
 * Holds the client-side duel state and sends duel requests to the server under module 36 with
 * sub-ids 1, 4, 5, 6 and 10. PVPDuelControl calls each Update method when a server message
 * arrives. The method stores the decoded data in a property and raises DataUpdate with one of the
 * UPDATE_ constants so that views can refresh. The opponent's job and name come in one message and
 * the battle role in another, and the fight start reads all three together. The activity-open flag
 * feeds both ShowTips and the experience menu's duel button.
 */
using com.game.consts; 
using com.game.Public.Message; 
using com.game.utils; 
using Proto; 
using System.Collections.Generic; 
using com.game.module.test; 
using com.game.module.map; 
using System.IO; 
using com.game;
using com.game.module.Experience;
using com.game.manager;
using PCustomDataType;

namespace Com.Game.Module.PvpDuel
{
    public class PVPDuelMode : BaseMode<PVPDuelMode>
    {
        /// <summary>
        /// Event codes passed to DataUpdate; listeners tell the kinds of update apart by these
        /// values.
        /// </summary>
        public const int UPDATE_MY_PVP = 1;
        public const int UPDATE_MATCH = 2;
        public const int UPDATE_MATCH_CANCEL = 3;
        public const int UPDATE_MATCH_OK = 4;
        public const int UPDATE_DRAGONCARD = 5;
        public const int UPDATE_RANK = 6;
        public const int UPDATE_START = 7;
        public const int UPDATE_ISOPEN = 8;

        /// <summary>The duel's map (SysMapVo: its time_limit is how long a duel lasts).</summary>
        public const uint MAP_ID = 61001;

        private bool _isMatching = false;
        private bool _ShowTips;
        public bool IsActivityStart { get; set; }

        public byte EnemyJob { get; private set; }

        public string EnemyName { get; private set; }

        public PvpDuelPanelInfoMsg_36_1 MyInfo { get; private set; }
        public PvpDuelBattleResultMsg_36_9 Result { get; private set; }

        public List<PPvpDuelRank> Rank { get; private set; }

        public PBattleRole PBattleRole { get; private set; }

        public uint DragonCard { get; private set; }

        /// <summary>
        /// ApplyMatch sets this to the requested state, and it is cleared when the start-fight
        /// message reports time 0.
        /// </summary>
        public bool NeedWaiting { get; set; }

        /// <summary>
        ///  请求面板变量
        /// </summary>
        public void ApplyMyPVPInfo()
        {
            // Each request writes its message body into a fresh stream and sends it with module 36
            // and the message's sub-id.
            MemoryStream stream = new MemoryStream();
            Module_36.write_36_1(stream);
            AppNet.gameNet.send(stream, 36, 1);
        }

        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="_isMatch"></param>
        public void ApplyMatch(bool _isMatch)
        {
            // Records whether the player is now waiting for a match before the request goes out.
            NeedWaiting = _isMatch;

            // false sends the cancel request (36/6); true sends the match request (36/5).
            if (!_isMatch)
            {
                MemoryStream stream = new MemoryStream();
                Module_36.write_36_6(stream);
                AppNet.gameNet.send(stream, 36, 6);
            }
            else
            {
                IsActivityStart = true;
                if (IsActivityStart)
                {
                    MemoryStream stream = new MemoryStream();
                    Module_36.write_36_5(stream);
                    AppNet.gameNet.send(stream, 36, 5);
                }
                else
                {
                    MessageManager.Show(LanguageManager.GetWord("PVPDuelMode_100"));
                }
            }

        }
        /// <summary>
        /// 战斗准备完毕 发送消息
        /// </summary>
        public void ApplyFight()
        {
            MemoryStream stream = new MemoryStream();
            Module_36.write_36_10(stream);
            AppNet.gameNet.send(stream, 36, 10);
        }

        public void GetTopRank()
        {
            MemoryStream stream = new MemoryStream();
            Module_36.write_36_4(stream);
            AppNet.gameNet.send(stream, 36, 4);
        }

        public void UpdateRank(PvpDuelRankListMsg_36_4 msg)
        {
            // Replaces the whole rank list with the server's list rather than merging.
            Rank = msg.list;
            this.DataUpdate(UPDATE_RANK);
        }

        public void UpdateMyPVPInfo(PvpDuelPanelInfoMsg_36_1 msg)
        {
            MyInfo = msg;
            this.DataUpdate(UPDATE_MY_PVP);
        }

        public void UpdateMatch()
        {
            this.DataUpdate(UPDATE_MATCH);
        }

        public void UpdateMatchCancel()
        {
            this.DataUpdate(UPDATE_MATCH_CANCEL);
        }

        public void UpdateMathOk(byte job, string name)
        {
            EnemyJob = job;
            EnemyName = name;
            this.DataUpdate(UPDATE_MATCH_OK);
        }


        public void UpdateResult(PvpDuelBattleResultMsg_36_9 msg)
        {
            // Stores the result, then stops the AI of each listed player and its pet so that
            // fighting halts before the result view opens. Players without a controller or AI
            // controller are skipped.
            Result = msg;

            foreach (com.u3d.bases.display.character.PlayerDisplay player in AppMap.Instance.playerList)
            {
                if (player == null || player.Controller == null || player.Controller.AiController == null)
                {
                    continue;
                }
                player.Controller.AiController.SetAi(false);

                if (player.PetDisplay != null)
                {
                    player.PetDisplay.Controller.AiController.enabled = false;
                }
            }

            Singleton<PvPDuelResultView>.Instance.OpenView();
        }

        public void UpdateDragoncard(uint num)
        {
            DragonCard = num;
            this.DataUpdate(UPDATE_DRAGONCARD);
        }

        public void UpdatePBattleRole(PBattleRole role)
        {
            PBattleRole = role;
            this.DataUpdate(UPDATE_START);
        }

        public void UpdateOpen(bool isOpen)
        {
            // Setting ShowTips stores the raw flag, but reading it back also applies the
            // open-level check. The experience menu therefore gets false whenever that check
            // fails, even while the activity is open.
            ShowTips = isOpen;
            Singleton<ExperienceMode>.Instance.DataUpdateWithParam(1, new ExperienceActBtnUpdateEvent(ExperienceView.ExperienceItemType.PVP_DUEL, ShowTips));
            this.DataUpdate(UPDATE_ISOPEN);
        }


        public override bool ShowTips 
        { 
            get
            {
                // True only when the activity flag is set and OpenLevelLimitManager reports check
                // 61 as open.
                return _ShowTips&&OpenLevelLimitManager.CheckOpenState(61, false); 
            }
            set
            {
                _ShowTips = value;
            }
        }
    }
}
