/*
 * Shows the duel opponent's head, level, HP and MP bars, plus a countdown, during a fight.
 * vsPlayerAttr finds the opponent on the map from PVPDuelMode.PBattleRole and copies the
 * battle-role attributes onto its vo once per vo instance. Opening hides the panel, starts the
 * countdown, fills opponent info, locks input and the UI camera while NeedWaiting is set, and then
 * calls ApplyFight. Update keeps the bars current and reveals the panel once the opponent exists.
 * SetObjects must supply the time label before opening, because UpdateLeftTime writes to it.
 */
using com.game;
using com.game.module.SystemData;
using com.game.module.test;
using com.game.vo;
using Com.Game.Module.Manager;
using Com.Game.Module.Role;
using Com.Game.Module.Trump;
using UnityEngine;

namespace Com.Game.Module.PvpDuel
{
    public class PVPFightView : BaseView<PVPFightView>
    {
        private UILabel remainTimeLabel;
        private UILabel vserHealthLabel;
        private UILabel vserMagicLabel;
        private UISlider vserSldHp;
        private UISlider vserSldMagic;
        private UISprite vserHeadSprite;
        private UILabel vserLevel;
        private UILabel vserName;

        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        /// <summary>
        /// Returns null until PBattleRole is set and a map player with its id exists.
        /// </summary>
        private PlayerVo vsPlayerAttr
        {
            get
            {
                if (Singleton<PVPDuelMode>.Instance.PBattleRole != null)
                {
                    var targetPlayer = AppMap.Instance.GetPlayer(Singleton<PVPDuelMode>.Instance.PBattleRole.id.ToString());
                    if (targetPlayer != null)
                    {
                        var vo = targetPlayer.GetMeVoByType<PlayerVo>();
                        // The hash marks the vo already patched, so attributes are copied once per
                        // vo. The current HP is saved and restored so the copy does not reset it.
                        if (pvHash != vo.GetHashCode())
                        {
                            uint curHp = vo.CurHp;
                            vo.setAttrByPBaseAttr(Singleton<PVPDuelMode>.Instance.PBattleRole.role[0]);
                            vo.CurHp = curHp;

                            // If the opponent has an active trump but no pet display yet, the
                            // trump vo is rebuilt from the battle role's trumpList, keeping its
                            // current and max HP, and its objects are recreated.
                            if (vo.ActiveTrump != null && targetPlayer.PetDisplay == null)
                            {
                                uint trumpHp = vo.ActiveTrump.Hp;
                                vo.ActiveTrump = TrumpLogic.GeneralActiveTrumpVo(Singleton<PVPDuelMode>.Instance.PBattleRole.trumpList, vo.ActiveTrump.CurHp, true, false);
                                vo.ActiveTrump.Hp = trumpHp;
                                vo.ActiveTrump.isRealData = true;
                                targetPlayer.DoTrumpGameObjects();
                            }
                            pvHash = vo.GetHashCode();
                        }
                        return vo;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Reset to zero in Init and on close, so the next duel's opponent vo is patched again.
        /// </summary>
        private int pvHash;

        private uint remainTime;
        // 剩余时间
        private bool isSend;

        public void SetObjects(UILabel label, Button stop)
        {
            remainTimeLabel = label;
            // The supplied stop button is always hidden for duels.
            stop.SetActive(false);
        }

        protected override void Init()
        {
            pvHash = 0;
            //界面对象
            vserHealthLabel = FindInChild<UILabel>("sld_hp/hp");
            vserMagicLabel = FindInChild<UILabel>("sld_mp/hp");
            vserSldHp = FindInChild<UISlider>("sld_hp");
            vserSldMagic = FindInChild<UISlider>("sld_mp");
            vserHeadSprite = FindInChild<UISprite>("icon_touxiang");
            vserLevel = FindInChild<UILabel>("lv");
            vserHeadSprite.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            vserHeadSprite.SetDimensions(75, 77);
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<com.game.module.map.MapMode>.Instance.dataUpdated += UpdateLeftTimeHandler;
        }

        protected override void HandleAfterOpenView()
        {
            base.HandleAfterOpenView();

            //根据数据初始化各部分
            gameObject.SetActive(false);
            // The panel stays hidden until UpdatePlayersInfo finds the opponent; Update retries
            // this every frame while the panel is hidden.
            UpdateLeftTime();
            InitPlayerInfo();
            if (Singleton<PVPDuelMode>.Instance.NeedWaiting)
            {
                // While waiting, the UI camera and map input are disabled; HandleBeforeCloseView
                // restores both.
                Singleton<com.game.module.map.MapControl>.Instance.doUICamera(false);
                com.game.module.map.MapMode.DisableInput = true;
            }
            Singleton<PVPDuelMode>.Instance.ApplyFight();
        }

        public override void CancelUpdateHandler()
        {
            Singleton<com.game.module.map.MapMode>.Instance.dataUpdated -= UpdateLeftTimeHandler;
        }

        protected override void HandleBeforeCloseView()
        {
            base.HandleBeforeCloseView();
            // Cleanup runs only for a view that was open.
            if (!IsOpened) return;
            vp_Timer.CancelAll("UpdatePvpduelFightViewLeftTime");
            pvHash = 0;
            Singleton<com.game.module.map.MapControl>.Instance.doUICamera(true);
            com.game.module.map.MapMode.DisableInput = false;
            Singleton<PVPDuelMode>.Instance.NeedWaiting = false;
            // Makes the lobby reload duel info the next time it updates while visible.
            Singleton<PVPDuelView>.Instance.needUpdateInfo = true;
            //退出场景时响应
        }

        #region 初始化部分

        private void InitPlayerInfo()
        {
            UpdateOtherInfo();
            UpdatePlayersInfo();
        }

        private void UpdatePlayersInfo()
        {
            if (vsPlayerAttr == null) return;
            gameObject.SetActive(true);
            vserHeadSprite.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            vserHeadSprite.spriteName = Singleton<RoleMode>.Instance.GetPlayerHeadSpriteName(vsPlayerAttr.job);
            vserLevel.text = vsPlayerAttr.Level.ToString();
        }

        private void UpdateOtherInfo()
        {
            UpdateVserInfo();
        }
        #endregion

        #region 倒计时
        /// <summary>
        /// 刷新倒计时
        /// </summary>
        private void UpdateLeftTimeHandler(object sender, int code)
        {
            switch (code)
            {
                // MapMode code 2 restarts the countdown; other codes are ignored.
                case 2:
                    UpdateLeftTime();
                    break;
            }
        }

        public void UpdateLeftTime()
        {
            // When MapMode.expire is 999999, the label is hidden, but the timer below is still
            // restarted.
            if (com.game.module.map.MapMode.expire == 999999)
            {
                remainTimeLabel.gameObject.SetActive(false);
            }
            else
            {
                remainTimeLabel.gameObject.SetActive(true);
                SetLeftTimeValue();
            }

            // Cancelling first keeps a single ticking timer even after repeated code 2 events. The
            // new timer ticks once per second, repeating as many times as there are seconds left.
            vp_Timer.CancelAll("UpdatePvpduelFightViewLeftTime");
            int leaveTimestamp = (com.game.module.map.MapMode.EndTimestamp - ServerTime.Instance.Timestamp);
            vp_Timer.In(1f, UpdatePvpduelFightViewLeftTime, leaveTimestamp, 1f);
        }

        private void UpdatePvpduelFightViewLeftTime()
        {
            SetLeftTimeValue();
        }

        private void SetLeftTimeValue()
        {
            int leaveTimestamp = (com.game.module.map.MapMode.EndTimestamp - ServerTime.Instance.Timestamp);
            if (leaveTimestamp<0)
            {
                leaveTimestamp = 0;
            }
            //剩余时间
            int minute = leaveTimestamp / 60;
            string minuteStr = (minute < 10) ? "0" + minute : minute + "";
            int second = leaveTimestamp % 60;
            string secondStr = (second < 10) ? "0" + second : second + "";

            remainTimeLabel.text = minuteStr + ":" + secondStr;

            if (leaveTimestamp<=0)
            {
                isSend = true;
            }
            else
            {
                isSend = false;
            }
        }
        #endregion

        #region update部分

        public void UpdateVserInfo()
        {
            if (vsPlayerAttr == null) return;
            UpdateVserHealth((int)vsPlayerAttr.CurHp, (int)vsPlayerAttr.Hp);
            UpdateVserMagic((int)vsPlayerAttr.CurMp, (int)vsPlayerAttr.Mp);
        }

        public void UpdateVserHealth(int curHp, int hp)
        {
            if (curHp < 0) curHp = 0;
            vserHealthLabel.text = curHp + "/" + hp;
            // The slider tweens to the ratio over half a second; for example, 300 of 1200 gives
            // 0.25.
            TweenSlider.Begin(vserSldHp.gameObject, 0.5f, (float)curHp / hp);
        }

        public void UpdateVserMagic(int curMp, int mp)
        {
            if (curMp < 0) curMp = 0;
            vserMagicLabel.text = curMp + "/" + mp;
            TweenSlider.Begin(vserSldMagic.gameObject, 0.5f, (float)curMp / mp);
        }
        public override void Update()
        {
            base.Update();
            // While hidden, the view keeps trying to find the opponent so the panel appears as
            // soon as it exists.
            if (!gameObject.activeInHierarchy)
            {
                UpdatePlayersInfo();
            }
            UpdateVserInfo();
        }
        #endregion
    }
}
