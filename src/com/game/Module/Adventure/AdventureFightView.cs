/*
 * Shows the in-fight display for an adventure battle: the countdown label and the vs player's
 * head, level, HP and MP bars. The countdown label and stop button come from outside through
 * SetObjects, so that call must happen before the view opens. On open the time is drawn and a
 * one-second vp_Timer keeps refreshing it; MapMode updates with code 2 restart it. When the count
 * reaches 0, AdventureControl.ChallengeFail is sent once. HP and MP bars are re-read from
 * AdventureMode.vsPlayerAttr on every Update.
 */
using com.game.data;
using com.game.manager;
using com.game.module.battle;
using com.game.module.map;
using com.game.utils;
using com.game.vo;
using UnityEngine;
using Com.Game.Module.Manager;
using com.game.module.test;
using Com.Game.Module.Role;
using Com.Game.Module.Copy;
using Proto;
using com.game.module.SystemData;

namespace Com.Game.Module.Adventure
{
    /// <summary>
    /// 奇遇战斗界面
    /// </summary>
    public class AdventureFightView : BaseView<AdventureFightView>
    {
        private Button _btnStop;

        private UILabel remainTimeLabel;

        private UILabel vserHealthLabel;

        private UILabel vserMagicLabel;

        private UISlider vserSldHp;

        private UISlider vserSldMagic;

        private UISprite vserHeadSprite;

        private UILabel vserLevel;

        private UILabel vserName;

        private uint remainTime;

        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        /// <summary>
        /// Stops the failure from being sent more than once while the countdown stays at 0. It is
        /// cleared when the time becomes positive again.
        /// </summary>
        private bool isSend = false;

        public void SetObjects(UILabel label, Button stop)
        {
            remainTimeLabel = label;
            _btnStop = stop;
            // The stop button is wired to BattleView.StopGame rather than to a handler in this
            // view.
            _btnStop.onClick = Singleton<BattleView>.Instance.StopGame;
        }
        protected override void Init()
        {
            vserHealthLabel = this.FindInChild<UILabel>("sld_hp/hp");
            vserMagicLabel = this.FindInChild<UILabel>("sld_mp/hp");
            vserSldHp = this.FindInChild<UISlider>("sld_hp");
            vserSldMagic = this.FindInChild<UISlider>("sld_mp");
            vserHeadSprite = this.FindInChild<UISprite>("icon_touxiang");
            vserLevel = this.FindInChild<UILabel>("lv");
            vserHeadSprite.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            vserHeadSprite.SetDimensions(75, 77);
        }

        #region 重载
        public override void RegisterUpdateHandler()
        {
            Singleton<MapMode>.Instance.dataUpdated += UpdateLeftTimeHandler;
        }
        protected override void HandleAfterOpenView()
        {
            base.HandleAfterOpenView();
            UpdateLeftTime();
            InitPlayerInfo();
            // After the local countdown starts, AdventureMode.RemainTime is also handed to
            // MapControl.ChangeDungeonLeftTime.
            Singleton<MapControl>.Instance.ChangeDungeonLeftTime(Singleton<AdventureMode>.Instance.RemainTime);
        }
        public override void CancelUpdateHandler()
        {
            Singleton<MapMode>.Instance.dataUpdated -= UpdateLeftTimeHandler;
        }

        protected override void HandleBeforeCloseView()
        {
            base.HandleBeforeCloseView();
            // vp_Timer cancels by callback method name, so this string must stay equal to the name
            // UpdateAdventureFightViewLeftTime.
            vp_Timer.CancelAll("UpdateAdventureFightViewLeftTime");
            _btnStop.SetActive(false);
        }
        #endregion

        private void InitPlayerInfo()
        {
            UpdateOtherInfo();

            UpdatePlayersInfo();

        }

        private void UpdatePlayersInfo()
        {
            var partnersVo = Singleton<AdventureMode>.Instance.vsPlayerAttr;

            vserHeadSprite.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            vserHeadSprite.spriteName = Singleton<RoleMode>.Instance.GetPlayerHeadSpriteName(partnersVo.job);
            vserLevel.text = partnersVo.Level.ToString();
        }

        private void UpdateOtherInfo()
        {
            UpdateVserInfo();
        }

        /// <summary>
        /// 刷新时间
        /// </summary>
        private void UpdateLeftTimeHandler(object sender, int code)
        {
            // Only update code 2 restarts the countdown; other MapMode updates are ignored.
            if (code == 2)
            {
                this.UpdateLeftTime();
            }
        }

        /// <summary>
        ///  刷新剩余时间
        /// </summary>
        public void UpdateLeftTime()
        {
            // When MapMode.expire equals 999999 the label is hidden and not filled, but the timer
            // below is still started.
            if (MapMode.expire == 999999u)
            {
                remainTimeLabel.gameObject.SetActive(false);
            }
            else
            {
                remainTimeLabel.gameObject.SetActive(true);
                SetLeftTimeValue();
            }
            vp_Timer.CancelAll("UpdateAdventureFightViewLeftTime");
            int timeSpace = MapMode.EndTimestamp - ServerTime.Instance.Timestamp;
            // Any running countdown is cancelled first, so a reopen or MapMode update does not
            // leave two timers. The timer then fires after 1 second and repeats every second,
            // about as many times as there are seconds left.
            vp_Timer.In(1, UpdateAdventureFightViewLeftTime, timeSpace, 1, null);
        }

        private void UpdateAdventureFightViewLeftTime()
        {
            // The timer cancels itself once the current map's subtype is no longer 7.
            if (BaseDataMgr.instance.GetMapVo(MeVo.instance.mapId).subtype != 7)
            {
                vp_Timer.CancelAll("UpdateAdventureFightViewLeftTime");
                return;
            }
            SetLeftTimeValue();
        }

        private void SetLeftTimeValue()
        {
            int value = MapMode.EndTimestamp - ServerTime.Instance.Timestamp;
            if (value < 0)
            {
                value = 0;
            }
            // Formats as mm:ss with zero padding: 125 seconds gives 02:05. Minutes are not capped,
            // so 6000 gives 100:00.
            int bossTime = (int)(value / 60);
            string bossTimeStr = bossTime < 10 ? "0" + bossTime : bossTime + "";
            int localTime = (int)(value % 60);
            string localTimeStr = localTime < 10 ? "0" + localTime : localTime + "";
            remainTimeLabel.text = bossTimeStr + ":" + localTimeStr;
            // Reaching 0 sends ChallengeFail with the default time 0, on the first such tick only.
            if (value <= 0)
            {
                if (!isSend)
                {
                    Singleton<AdventureControl>.Instance.ChallengeFail();
                }
                isSend = true;
            }
            else
            {
                isSend = false;
            }
        }

        public void UpdateVserInfo()
        {
            UpdateVserHealth((int)Singleton<AdventureMode>.Instance.vsPlayerAttr.CurHp, (int)Singleton<AdventureMode>.Instance.vsPlayerAttr.Hp);
            UpdateVserMagic((int)Singleton<AdventureMode>.Instance.vsPlayerAttr.CurMp, (int)Singleton<AdventureMode>.Instance.vsPlayerAttr.Mp);
        }

        public void UpdateVserHealth(int curHp, int hp)
        {
            if (curHp < 0)
            {
                curHp = 0;
            }
            vserHealthLabel.text = curHp + "/" + hp;
            // The bar tweens to curHp/hp over 0.5 seconds; a negative current value is shown as 0.
            TweenSlider.Begin(vserSldHp.gameObject, 0.5f, (float)curHp / hp);
        }

        public void UpdateVserMagic(int curMp, int mp)
        {
            if (curMp < 0)
            {
                curMp = 0;
            }
            vserMagicLabel.text = curMp + "/" + mp;
            TweenSlider.Begin(vserSldMagic.gameObject, 0.5f, (float)curMp / mp);
        }

        /// <summary>
        /// Runs every frame, so the bars and labels follow vsPlayerAttr continuously and a new
        /// tween begins each frame.
        /// </summary>
        public override void Update()
        {
            base.Update();
            UpdateVserInfo();
        }

    }
}
