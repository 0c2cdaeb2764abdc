/*
 * Displays the player's gold, vigour and the third currency in a top-layer bar, with buttons that
 * open the gold box and the vigour purchase prompt. Callers use OpenView(panel) so the host panel
 * is scaled to the screen before the view opens. After opening, the labels are filled from MeVo
 * and the bar is moved onto MainTopLeftView's money anchor. While open it listens to
 * RoleMode.dataUpdated and refreshes only the part named by the update code. CloseView forgets the
 * panel and clears the open flag.
 */
using System;
using UnityEngine;
using com.game.vo;
using Com.Game.Module.Role;
using com.game.module.test;
using Com.Game.Module.GoldBox;

namespace com.game.module.main
{
    public class MoneyView : BaseView<MoneyView>
    {
        private Button _btnAddJinbi;
        private Button _btnAddTili;

        private UILabel _labJinbi;//金币
        private UILabel _labTili;//体力
        private UILabel _labLingshi;//灵石

        private bool isOpen = false;
        private GameObject panel;

        public override String url { get { return "UI/Main/MoneyView.assetbundle"; } }
        public override ViewLayer layerType { get { return ViewLayer.TopLayer; } }
        public override bool waiting { get { return false; } }
        protected override void Init()
        {
            _btnAddJinbi = FindInChild<Button>("huangjin/btn_add");
            _btnAddTili = FindInChild<Button>("tili/btn_add");
            _labJinbi = FindInChild<UILabel>("huangjin/value");
            _labTili = FindInChild<UILabel>("tili/value");
            _labLingshi = FindInChild<UILabel>("lingshi/value");

            _btnAddJinbi.onClick = GoldBoxBtnClick;	
            _btnAddTili.onClick =  AddVigourBtnClick;
        }

		/// <summary>
		/// Order matters: panel must be stored before Adaptive reads it, and both happen before the
		/// base OpenView starts opening.
		/// </summary>
		public void OpenView(GameObject panel)
		{
            isOpen = true;
            this.panel = panel;
            Adaptive();
            OpenView();
        }

        public override void CloseView()
        {
            isOpen = false;
            // Dropping the panel reference keeps a later Adaptive from resizing a panel belonging
            // to a closed session.
            panel = null;
            base.CloseView();
        }
			
        /// <summary>
        /// Paired with CancelUpdateHandler; each subscription must be removed or the handler keeps
        /// firing on a closed view.
        /// </summary>
        public override void RegisterUpdateHandler()
        {
            RoleMode.Instance.dataUpdated += updateDataHandler;            
        }

        public override void CancelUpdateHandler()
        {
            RoleMode.Instance.dataUpdated -= updateDataHandler;    
        }

        protected override void HandleAfterOpenView()
        {
            base.HandleAfterOpenView();
            updateVigour();
            updateWealth();
            // Copies a world position, so it depends on MainTopLeftView.moneyObj existing when
            // this view opens.
            gameObject.transform.position = MainTopLeftView.Instance.moneyObj.transform.position;
        }

        /// <summary>
        /// Shrinks the panel on screens shorter than the 960-wide reference and slides it down;
        /// never enlarges it.
        /// </summary>
        private void Adaptive()
        {
            if(panel != null)
            {
                int defaultWidth = 960;
                int defaultHeight = 540;
                int defaultInfoHeight = 35;
                // Integer arithmetic before the float assignment, so the result truncates;
                // 1920x1080 gives 960*1080/1920 = 540, 1024x768 gives 720.
                float height = defaultWidth * Screen.height / Screen.width;
                // 35 is reserved for the info strip; at height 540 scale = 505/540 ≈ 0.935, at 720
                // it is about 1.27 and the Min clamps it to 1.
                float scale = (height - 35) / 540;
                scale = Mathf.Min(scale, 1);
                panel.transform.localScale = new Vector3(scale, scale, scale);
                Vector3 pos = panel.transform.localPosition;
                if(scale < 1)
                {
                    // For height 540: -(540 - 540 + 35) / 2 = -17.5; scale drops below 1 whenever
                    // height is under 575.
                    pos.y = -(defaultHeight - height + defaultInfoHeight) / 2;
                }
                panel.transform.localPosition = pos;
            }
        }

        public void SetLayer(int layer)
        {
            if(gameObject != null)
            {
                NGUITools.SetLayer(gameObject, layer);
            }
        }

        private void updateDataHandler(object sender, int code)
        {
            // Code 1 counts as a vigour change only when RoleMode itself sent it; the fortune code
            // is accepted from any sender.
            if (sender == RoleMode.Instance && code == 1)
            {
                updateVigour();
            }else if (RoleMode.Instance.UPDATE_FORTUNE == code)
            {
                updateWealth();
            }
        }

        /// <summary>
        /// 更新体力
        /// </summary>
        private void updateVigour()
        {
            _labTili.text = MeVo.instance.vigour + "/" + MeVo.instance.vigourFull;
        }

        /// <summary>
        /// 更新财富
        /// </summary>
        private void updateWealth()
        {
            // At one million gold or more the label switches to MeVo's preformatted DiamStr
            // instead of the raw number.
            if(MeVo.instance.gold >= 1000000)
            {
                _labJinbi.text = MeVo.instance.DiamStr;
            }
            else
            {
                _labJinbi.text = MeVo.instance.gold + "";
            }
            _labLingshi.text = MeVo.instance.diamond + "";
        }

        /// <summary>
        /// 点击了充值金币按钮
        /// </summary>
        private void GoldBoxBtnClick(GameObject go)
        {
            GoldBoxView.Instance.OpenView();
        }

        /// <summary>
        /// 点击了购买体力按钮
        /// </summary>
        public void AddVigourBtnClick(GameObject go)
        {
            Com.Game.Module.Role.RoleControl.Instance.OpenBuyVigourTips();
        }			
    }
}
