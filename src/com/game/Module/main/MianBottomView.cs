/*
 * Shows the mail and flower shortcut buttons in a bottom grid, polling their mode singletons once
 * per second to toggle visibility. Init caches the buttons and the grid's starting active-child
 * count. Update compares the current count against that cached one so the grid re-lays out only
 * when a button actually appears or disappears. Both click handlers close every open view before
 * navigating elsewhere.
 */
using UnityEngine;
using com.game.module.Mail;
using com.game.module.test;
using Assets.Scripts.com.game.module.Flower;
using Assets.Scripts.com.game.consts;

namespace com.game.module.main
{
    class MianBottomView : BaseView<MianBottomView>
    {
        override public ViewLayer layerType { get { return ViewLayer.NoneLayer; } }
        Button btn_mail;
        Button btn_flower;
        UIGrid grid;
        int activeCount;
        protected override void Init()
        {
            this.grid = FindInChild<UIGrid>(null);
            btn_mail = FindInChild<Button>("mailTips");
            btn_mail.onClick = MailOnClick;
            btn_mail.SetActive(MailMode.Instance.ShowTips);
            btn_flower = FindInChild<Button>("flowerTips");
            btn_flower.onClick = FlowerOnClick;
            btn_flower.SetActive(false);
            // Baseline for Update's change check; without it the first tick would always trigger a
            // Reposition.
            activeCount = NGUITools.GetActiveChildrenCount(grid.gameObject);
        }

        float nextShowTipsTime = 0;
        public override void Update()
        {
            // Throttles polling to once per second; nextShowTipsTime starts at 0, so the first
            // frame always runs.
            if (Time.time > nextShowTipsTime)
            {
                nextShowTipsTime = Time.time + 1;
                btn_mail.SetActive(MailMode.Instance.ShowMainViewSmallIconTips);
                btn_flower.SetActive(FlowerMode.Instance.ShowMainViewTips);
                var count = NGUITools.GetActiveChildrenCount(grid.gameObject);
                // Repositioning only on a count change avoids re-laying out the grid every second
                // when nothing toggled.
                if (count != activeCount)
                {
                    activeCount = count;
                    grid.Reposition();
                }

            }
        }


        private void MailOnClick(GameObject go)
        {
            // Closing all views first keeps the guide-driven navigation from stacking over
            // whatever is already open.
            ViewManager.CloseAllView();
            UIGuideConst.openByUIGuideID(17);//打开菜单后跳转引导
            
        }

        private void FlowerOnClick(GameObject go)
        {
            ViewManager.CloseAllView();
            FlowerAlertView.Instance.OpenView(true);
        }


    }
}
