/*
 * Binds incoming duel network commands to handlers that read each message from the packet's memory
 * stream and hand the result to the PVPDuelMode singleton, which stores it and notifies its
 * listeners. The match-result message stores the opponent's job and name. The later battle-info
 * message stores the opponent's battle role and then builds the fight, so the fight scene depends
 * on both messages having arrived in that order. A start-fight message with time 0 releases
 * waiting and input, and FightEnd leaves the duel according to the player's remaining HP and
 * closes the duel's views.
 */
using com.game; 
using com.game.manager;
using com.game.module.battle;
using com.u3d.bases.display;
using com.game.module.effect; 
using com.game.module.Experience; 
using com.game.module.map; 
using com.game.module.test; 
using Com.Game.Module.Trump;
using com.game.Public.Message; 
using com.game.vo; 
using Com.Game.Module.Copy; 
using Com.Game.Module.Waiting; 
using Proto; 
using com.net; 
using com.net.interfaces; 

namespace Com.Game.Module.PvpDuel
{
    public class PVPDuelControl : BaseControl<PVPDuelControl>
    {

        /// <summary>
        /// Registers each duel command string with the handler that decodes its message body;
        /// AppNet calls the handler whenever that command arrives.
        /// </summary>
        protected override void NetListener()
        {
            AppNet.main.addCMD("9217", Fun_36_1);
            AppNet.main.addCMD("9218", Fun_36_2);
            AppNet.main.addCMD("9219", Fun_36_3);
            AppNet.main.addCMD("9220", Fun_36_4);

            AppNet.main.addCMD("9221", Fun_36_5);
            AppNet.main.addCMD("9222", Fun_36_6);
            AppNet.main.addCMD("9223", Fun_36_7);
            AppNet.main.addCMD("9224", Fun_36_8);

            AppNet.main.addCMD("9225", Fun_36_9);
            AppNet.main.addCMD("9227", Fun_36_11);
            AppNet.main.addCMD("9228", Fun_36_12);
        }

        private void Fun_36_1(INetData data)
        {
            PvpDuelPanelInfoMsg_36_1 _msg = new PvpDuelPanelInfoMsg_36_1();
            _msg.read(data.GetMemoryStream());
            Singleton<PVPDuelMode>.Instance.UpdateMyPVPInfo(_msg);
        }

        private void Fun_36_2(INetData data)
        {
            PvpDuelActivityStateMsg_36_2 _msg = new PvpDuelActivityStateMsg_36_2();
            _msg.read(data.GetMemoryStream());
            Singleton<PVPDuelMode>.Instance.UpdateOpen(_msg.state == 1);
        }

        private void Fun_36_3(INetData data)
        {
            PvpDuelChangeArrayMsg_36_3 _msg = new PvpDuelChangeArrayMsg_36_3();
            _msg.read(data.GetMemoryStream());
        }

        private void Fun_36_4(INetData data)
        {
            PvpDuelRankListMsg_36_4 _msg = new PvpDuelRankListMsg_36_4();
            _msg.read(data.GetMemoryStream());

            Singleton<PVPDuelMode>.Instance.UpdateRank(_msg);
        }

        private void Fun_36_5(INetData data)
        {
            PvpDuelClickMatchMsg_36_5 _msg = new PvpDuelClickMatchMsg_36_5();
            _msg.read(data.GetMemoryStream());
            // Code 0 means the server accepted the match request and listeners get UPDATE_MATCH;
            // any other code is shown to the player as an error message.
            if (_msg.code == 0)
            {
                Singleton<PVPDuelMode>.Instance.UpdateMatch();
            }
            else
            {
                ErrorCodeManager.ShowError(_msg.code);
            }
        }

        private void Fun_36_6(INetData data)
        {
            PvpDuelCancelMatchMsg_36_6 _msg = new PvpDuelCancelMatchMsg_36_6();
            _msg.read(data.GetMemoryStream());
            if (_msg.code == 0)
            {
                Singleton<PVPDuelMode>.Instance.UpdateMatchCancel();
            }
            else
            {
                ErrorCodeManager.ShowError(_msg.code);
            }
        }

        private void Fun_36_7(INetData data)
        {
            // The waiting view is closed before the message is read, so it closes even if reading
            // fails.
            Singleton<WaitingView>.Instance.CloseView();
            PvpDuelMatchResultMsg_36_7 _msg = new PvpDuelMatchResultMsg_36_7();
            _msg.read(data.GetMemoryStream());
            // Stores the opponent's job and name; EnterFight reads them later to build the
            // opponent's display.
            Singleton<PVPDuelMode>.Instance.UpdateMathOk(_msg.job, _msg.name);
        }

        private void Fun_36_8(INetData data)
        {
            PvpDuelBattleInfoMsg_36_8 _msg = new PvpDuelBattleInfoMsg_36_8();
            _msg.read(data.GetMemoryStream());
            // Only the first battle role is kept, so the role list needs at least one entry. It
            // must be stored before EnterFight runs, because EnterFight reads its id, level,
            // attributes and trump list back from the mode.
            Singleton<PVPDuelMode>.Instance.UpdatePBattleRole(_msg.role[0]);
            EnterFight();
        }

        /// <summary>
        /// The duel begins: the player enters the duel's map, whose time limit starts, the opponent
        /// (the found one's job and name, the battle role's id, level and stats, and his companion)
        /// stands across from him, and the duel's fight panel opens on the fight controls with their time label and stop
        /// button.
        /// </summary>
        private void EnterFight()
        {
            PVPDuelMode mode = Singleton<PVPDuelMode>.Instance;
            // Moves to the duel map first, then sets the dungeon countdown to that map's
            // time_limit from the map config.
            Singleton<MapMode>.Instance.changeScene(PVPDuelMode.MAP_ID, false, 3f, 5f);
            Singleton<MapControl>.Instance.ChangeDungeonLeftTime(BaseDataMgr.instance.GetMapVo(PVPDuelMode.MAP_ID).time_limit);
            PlayerVo vser = new PlayerVo();
            vser.Id = mode.PBattleRole.id;
            vser.Type = DisplayType.PLAYER;
            vser.job = mode.EnemyJob;
            vser.Name = mode.EnemyName;
            vser.Level = mode.PBattleRole.level;
            // The model path is built from the job; for example, job 2 gives
            // Model/Role/role_2.assetbundle.
            vser.ClothUrl = "Model/Role/role_" + vser.job + ".assetbundle";
            // One above the player's own camp, so the opponent is placed in a different camp from
            // the player, at the fixed position (9, 5).
            vser.fightCamp = MeVo.instance.fightCamp + 1;
            vser.X = 9f;
            vser.Y = 5f;
            // Attributes come from the first entry of the battle role's own role list.
            vser.setAttrByPBaseAttr(mode.PBattleRole.role[0]);
            // His companion comes once the fight panel takes his pets' real data.
            vser.ActiveTrump = TrumpLogic.GeneralActiveTrumpVo(mode.PBattleRole.trumpList, 0, false, false);
            AppMap.Instance.CreatePlayer(vser);
            BattleView battle = Singleton<BattleView>.Instance;
            // The fight view reuses the battle view's object, time label and stop button instead
            // of building its own.
            Singleton<PVPFightView>.Instance.gameObject = battle.vser;
            Singleton<PVPFightView>.Instance.SetObjects(battle.timeLabel, battle.btnStop);
            Singleton<PVPFightView>.Instance.OpenView();
        }

        private void Fun_36_9(INetData data)
        {
            PvpDuelBattleResultMsg_36_9 _msg = new PvpDuelBattleResultMsg_36_9();
            _msg.read(data.GetMemoryStream());

            Singleton<PVPDuelMode>.Instance.UpdateResult(_msg);
        }

        private void Fun_36_11(INetData data)
        {
            PvpDuelStartFightMsg_36_11 _msg = new PvpDuelStartFightMsg_36_11();
            _msg.read(data.GetMemoryStream());
            if (_msg.code == 0)
            {
                // Time 0 starts the fight: waiting ends, the UI camera is turned on and map input
                // is unlocked. Any other time only plays UI effect 30021 at the origin and leaves
                // those settings as they were.
                if ((int)_msg.time == 0)
                {
                    Singleton<PVPDuelMode>.Instance.NeedWaiting = false;
                    Singleton<MapControl>.Instance.doUICamera(true);
                    MapMode.DisableInput = false;
                }
                else
                {
                    EffectMgr.Instance.CreateUIEffect("30021", UnityEngine.Vector3.zero);
                }
            }
            else
            {
                ErrorCodeManager.ShowError(_msg.code);
            }

        }

        private void Fun_36_12(INetData data)
        {
            var _msg = new PvpDuelDragonCardMsg_36_12();
            _msg.read(data.GetMemoryStream());
            // Stores the dragon card count and notifies listeners with UPDATE_DRAGONCARD.
            Singleton<PVPDuelMode>.Instance.UpdateDragoncard(_msg.dragonCard);
        }

        public void FightEnd()
        {
            // Positive HP counts as a win and quits the copy normally; otherwise the player is
            // revived and returned to the city. Both duel views are closed in either case.
            if (MeVo.instance.CurHp > 0)//成功
            {
                Singleton<CopyMode>.Instance.ApplyQuitCopy();
            }
            else
            {
                Singleton<CopyFailView>.Instance.ReviveReturnCity();
            }

            Singleton<PVPFightView>.Instance.CloseView();
            Singleton<PvPDuelResultView>.Instance.CloseView();
        }
    }
}
