/*
 * Lists every suit when opened, sorted by the share of members held, highest first, with ties by
 * ascending id. Each row is built from a template through TianGongSuitItemView. The fight_point of
 * every active suit is summed into the power label.
 */
namespace com.game.module.tiangong.view
{
   using com.game.data;
   using com.game.manager;
   using com.game.module.test;
   using System;
   using System.Collections.Generic;
   using UnityEngine;

   public class TianGongSuitView : BaseView<TianGongSuitView>
    {
        public UILabel lab_power;
        public Button btn_close;
        public GameObject suitItemTemplate;
        public UIGrid suitGrid;

        public override void CloseView()
        {
            base.CloseView();
        }

        public override void Destroy()
        {
        }

        protected override void HandleAfterOpenView()
        {
            List<SysTianGongSuitVo> tianGongSuitList = BaseDataMgr.instance.GetTianGongSuitList();
            tianGongSuitList.Sort(new Comparison<SysTianGongSuitVo>(this.SuitListSort));
            int num = 0;
            foreach (SysTianGongSuitVo vo in tianGongSuitList)
            {
                GameObject obj2 = NGUITools.AddChild(this.suitGrid.gameObject, this.suitItemTemplate);
                obj2.SetActive(true);
                TianGongSuitItemView view = new TianGongSuitItemView();
                view.buildView(obj2);
                view.setInfo(vo);
                // effectActive is read only after setInfo, because setInfo is what computes it.
                if (view.effectActive)
                {
                    num += vo.fight_point;
                }
            }
            this.lab_power.text = LanguageManager.GetWord("TianGongSuitView_100") + num;
            this.suitGrid.Reposition();
        }

        protected override void HandleBeforeCloseView()
        {
        }

        protected override void Init()
        {
            this.lab_power = base.FindInChild<UILabel>("lab_power");
            this.btn_close = base.FindInChild<Button>("btn_close");
            this.btn_close.onClick = go => this.CloseView();
            this.suitGrid = base.FindInChild<UIGrid>("suitPanel/grid");
            this.suitItemTemplate = base.FindChild("suitPanel/grid/SuitItem");
        }

        private int SuitListSort(SysTianGongSuitVo vo1, SysTianGongSuitVo vo2)
        {
            // Subtracting vo1's weight from vo2's sorts higher weights first; equal weights fall
            // back to ascending id.
            int num = this.getSuitVOWeight(vo2) - this.getSuitVOWeight(vo1);
            if (num == 0)
            {
                return (vo1.id - vo2.id);
            }
            return num;
        }

        private int getSuitVOWeight(SysTianGongSuitVo vo)
        {
            // The weight is the percent of members held, truncated: 2 of 3 gives 0.666*100, so 66.
            int[] stringToInt = com.game.utils.StringUtils.GetStringToInt(vo.group);
            float num = 0f;
            foreach (int num2 in stringToInt)
            {
                if (Singleton<TianGongMode>.Instance.checkHaveTrump((uint) num2))
                {
                    num++;
                }
            }
            num /= stringToInt.Length;
            return (int) (num * 100f);
        }

        public override string url =>
            "UI/TianGong/TianGongSuitView.assetbundle";

        public override bool isDestroy =>
            true;

        public override ViewLayer layerType =>
            ViewLayer.MiddleLayer;
    }
}
