using com.game;
using com.game.module.battle;
using com.game.module.map;
using com.game.module.test;
using Com.Game.Module.Waiting;
using PCustomDataType;
using UnityEngine;

namespace Com.Game.Module.Adventure
{
    /// <summary>
    /// The adventure screen. Opening it asks for the player's adventures; its child "info" is the
    /// opponent's card (AdventureInfoView), showing the first adventure that can be fought, else
    /// the last. When a fight with the opponent begins, it takes the player to the fight.
    /// </summary>
    public class AdventureView : BaseView<AdventureView>
    {
        public override string url
        {
            get { return "UI/Adventure/AdventureView.assetbundle"; }
        }

        public override ViewType viewType
        {
            get { return ViewType.CityView; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
            AdventureInfoView.Instance.gameObject = FindChild("info");
            AdventureInfoView.Instance.Init();
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<AdventureMode>.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<AdventureMode>.Instance.dataUpdated -= DataUpdated;
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<ExperienceView>.Instance.CloseView();
            Singleton<WaitingView>.Instance.OpenView();
            Singleton<AdventureMode>.Instance.ApplyMyAdventureInfo();
        }

        protected override void HandleBeforeCloseView()
        {
            AdventureInfoView.Instance.CloseView();
        }

        public override void DataUpdated(object sender, int code)
        {
            if (code == AdventureMode.UPDATE_VSER)
            {
                EnterFight();
                return;
            }
            if (code != AdventureMode.UPDATE_INFO || Singleton<AdventureMode>.Instance.adventures.Count == 0)
            {
                return;
            }
            var adventures = Singleton<AdventureMode>.Instance.adventures;
            int index = adventures.FindIndex(a => a.status == 2);
            if (index < 0)
            {
                index = adventures.Count - 1;
            }
            AdventureInfoView.Instance.CurIndex = index + 1;
            AdventureInfoView.Instance.PAdventureInfo = adventures[index];
            AdventureInfoView.Instance.OpenView();
        }

        /// <summary>
        /// The fight with the opponent began (40.2): the player enters the adventure map, where a
        /// fight lasts the adventures' fight time, and the fight panel opens on the fight controls
        /// with their time label and stop button.
        /// </summary>
        private void EnterFight()
        {
            Singleton<MapMode>.Instance.changeScene(AdventureMode.MAP_ID, false, 3f, 5f);
            Singleton<MapControl>.Instance.ChangeDungeonLeftTime(Singleton<AdventureMode>.Instance.RemainTime);
            AppMap.Instance.CreatePlayer(Singleton<AdventureMode>.Instance.vsPlayerAttr);
            BattleView battle = Singleton<BattleView>.Instance;
            battle.btnStop.SetActive(true);
            Singleton<AdventureFightView>.Instance.gameObject = battle.vser;
            Singleton<AdventureFightView>.Instance.SetObjects(battle.timeLabel, battle.btnStop);
            Singleton<AdventureFightView>.Instance.OpenView();
        }
    }
}
