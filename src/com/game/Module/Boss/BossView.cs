/*
 * Builds the world boss panel. Init shows either an "open" section, with remaining attempts, a
 * start button and a paid inspire (GuWu) button, or a "close" section with a text explaining why
 * entry is not possible. The choice depends on RestTimes, isDie and RestTimeLeft from BossMode.
 * The panel owns the ranking sub-view: Init binds BossTopListView to its "topList" child, and the
 * ranking is opened, closed and cleared together with this panel. BossMode's dataUpdated event
 * rebuilds the panel on UPDATE_START and refreshes the inspire state on UPDATE_GUWU_INFO.
 */
using Assets.Scripts.com.game.module.StateLevel;
using Com.Game.Module.Trump;
using com.game.Public.Confirm;
using com.game.module.test;
using UnityEngine;
using com.game.utils;
using com.game.manager;
using com.game.Public.Message;
using com.game.vo;
using Proto;
using Com.Game.Module.Role;
using Assets.Scripts.com.game.consts;
using com.game.module.map;
using com.game.consts;
using com.game.Public.Rules;
using Com.Game.Module.Adventure;
using Com.Game.Module.Arena;
using Com.Game.Module.GuardShengZong;
using Com.Game.Module.Manager;

namespace Com.Game.Module.Boss
{
    public class BossView:BaseView<BossView>
    {
        private UILabel leftNum;
		private Button btngw;
        public override string url
        {
            get
            {
                return "UI/Boss/WorldBossView.assetbundle";
            }
        }

        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.MiddleLayer;
            }
        }

        public override ViewType viewType
        {
            get
            {
                return ViewType.CityView;
            }
        }

        public override bool isDestroy
        {
            get
            {
                return true;
            }
        }

        public override int panelID
        {
            get
            {
                return (int)PanelConst.NFUNC_PANEL_BOSS;
            }
        }

        protected override void Init()
        {
            // The rules window is keyed by this panel's ID.
            FindInChild<UIWidgetContainer>("bg/rule").onClick = delegate(GameObject go)
            {
                RulesView.instance.ShowWindow(panelID);
            };

            FindInChild<Button>("btn_close").onClick = delegate(GameObject obj)
            {
                CloseView();
            };

            GameObject open = FindChild("open");
            GameObject close = FindChild("close");
            // Entry needs at least one attempt left, a boss that is still alive and no remaining
            // wait; otherwise the close section is shown.
            if (BossMode.Instance.RestTimes > 0 && !BossMode.Instance.isDie &&  BossMode.Instance.RestTimeLeft <= 0)
            {
                open.SetActive(true);
                close.SetActive(false);
                leftNum = FindInChild<UILabel>("open/leftTime");
                leftNum.text = LanguageManager.GetWord("BossView_100") + BossMode.Instance.RestTimes;
                FindInChild<Button>("open/btn_start").onClick = delegate(GameObject obj)
                {
                    // Starting first opens the trump choice view, and the boss scene is entered
                    // through the callback it receives.
                    TrumpChoiceControl.Instance.OpenTurmpChoiceView(TrumpChoiceType.OnBoss, BossControl.Instance.EnterBossScene);
                };

				// The inspire button exists only in the open section, so SetGuwu is called only
				// after it is bound.
				btngw = FindInChild<Button>("open/btn_guwu");
				btngw.onClick = onGuWuClick;
				SetGuwu();
            }
            else
            {
                open.SetActive(false);
                close.SetActive(true);
                UILabel label = FindInChild<UILabel>("close/openTime");
                // The branches are checked in order: wait over with the boss dead, then no
                // attempts left, and for any other case, such as a wait still running, the text
                // with the activity time.
                if (BossMode.Instance.RestTimeLeft <= 0 && BossMode.Instance.isDie)
                {
                    label.text = LanguageManager.GetWord("BossView_200");
                }
                else if (BossMode.Instance.RestTimes <= 0)
                {
                    label.text = LanguageManager.GetWord("BossView_300");
                }
                else
                {
                    label.text = LanguageManager.GetWord("BossView_400") + BossMode.Instance.ActivityTime + LanguageManager.GetWord("BossView_500");
                }
            }
            // Sprites that have no atlas are given the experience atlas, including inactive ones
            // because of the true argument.
            UIAtlas atlas = AtlasManager.Instance.GetAtlas("ExperienceAtlas");
            UISprite[] childs = this.gameObject.GetComponentsInChildren<UISprite>(true);
            foreach(var e in childs)
            {
                if(e.atlas == null)
                {
                    e.atlas = atlas;
                }
            }

            // BossTopListView is a separate singleton with no asset of its own; it takes this
            // panel's "topList" child once and starts hidden until its data arrives.
            if(BossTopListView.Instance.gameObject == null)
            {
                BossTopListView.Instance.gameObject = FindChild("topList");
                BossTopListView.Instance.gameObject.SetActive(false);
            }
        }

        protected override void HandleAfterOpenView()
        {
            // Opening the boss panel closes the experience view and starts the ranking request
            // through BossTopListView's own open handling.
            ExperienceView.Instance.CloseView();
            BossTopListView.Instance.OpenView();
        }

        protected override void HandleBeforeCloseView()
        {
            BossTopListView.Instance.CloseView();
        }

        /// <summary>
        /// The panel is destroyed on close (isDestroy is true), so the ranking view that holds one
        /// of its children is cleared with it.
        /// </summary>
        public override void Destroy()
        {
            BossTopListView.Instance.Clear();
        }

        /// <summary>
        /// After one inspire (GuwuCount above 0) the button is replaced by the "fNum" display.
        /// </summary>
        private void SetGuwu(){
			if (BossMode.Instance.GuwuCount > 0) {
				FindChild("open/fNum").SetActive(true);
				btngw.SetActive(false);
			} else {
				FindChild("open/fNum").SetActive(false);
				btngw.SetActive(true);
			}
		}

		private void onGuWuClick(GameObject go){
			string alertStr = string.Format(LanguageManager.GetWord("BossView_600"),BossMode.Instance.GuwuCost);
			// The request is sent only if the player confirms the prompt, which shows GuwuCost.
			ConfirmMgr.Instance.ShowOkCancelAlert(alertStr, "OK_CANCEL", () => {
				BossMode.Instance.GuWu();
			});
		}

        public override void RegisterUpdateHandler()
        {
            BossMode.Instance.dataUpdated += UpdateBossHandler;
        }

        public override void CancelUpdateHandler()
        {
            BossMode.Instance.dataUpdated -= UpdateBossHandler;
        }

        private void UpdateBossHandler(object sender, int code)
        {
            // UPDATE_START runs Init again, so the open and close sections and their handlers are
            // rebuilt from the new BossMode state.
            if (code == BossMode.Instance.UPDATE_START)
            {
                Init();
            }
			else if (code == BossMode.Instance.UPDATE_GUWU_INFO) {
				SetGuwu();
			}
        }
    }
}
