/*
 * Read-only panel for the selected entry: name, power, growth ratio as a percent, equipped trump
 * name, and the bonus stats that trump gives through this entry. Stat lines are dealt round-robin
 * across three labels. Pressing the trump name opens its tip, and releasing closes the tip view.
 */
namespace com.game.module.tiangong.view
{
    using Com.Game.Module.Tips;
    using com.game.manager;
    using com.game.module.test;
    using com.game.vo;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class TianGongProperty : BaseView<TianGongProperty>
    {
        private UILabel lab_name;
        private UILabel lab_power;
        private UILabel lab_src;
        private UILabel lab_rate;
        private UILabel lab_prop1;
        private UILabel lab_prop2;
        private UILabel lab_prop3;
        private UILabel lab_wu;

        public override void CloseView()
        {
            base.CloseView();
        }

        public override void Destroy()
        {
        }

        protected override void HandleAfterOpenView()
        {
        }

        protected override void HandleBeforeCloseView()
        {
        }

        protected override void Init()
        {
            this.FindInChild<Button>("btn_close").onClick = go => this.CloseView();
            this.lab_name = base.FindInChild<UILabel>("lab_name");
            this.lab_power = base.FindInChild<UILabel>("lab_power");
            this.lab_src = base.FindInChild<UILabel>("lab_src");
            this.lab_src.GetComponent<UIWidgetContainer>().onPress = new UIWidgetContainer.BoolDelegate(this.OnTrumpNamePress);
            this.lab_rate = base.FindInChild<UILabel>("lab_rate");
            this.lab_prop1 = base.FindInChild<UILabel>("lab_prop1");
            this.lab_prop2 = base.FindInChild<UILabel>("lab_prop2");
            this.lab_prop3 = base.FindInChild<UILabel>("lab_prop3");
            this.lab_wu = base.FindInChild<UILabel>("lab_wu");
            TianGongItemVO selectTianGongVO = Singleton<TianGongMode>.Instance.selectTianGongVO;
            // Without a selection, an error is logged and no label text is set.
            if (selectTianGongVO == null)
            {
                Debug.LogError("没有获取到天宫数据");
            }
            else
            {
                this.lab_name.text = "lv." + selectTianGongVO.pvo.lvl + " " + selectTianGongVO.tiangongVO.name;
                this.lab_power.text = LanguageManager.GetWord("TianGongProperty_100") + selectTianGongVO.pvo.fightPoint;
                // The ratio is divided by 100 for display. A ratio of 2500 shows "25%", and a
                // trump stat of 130 then gives ceil(130*25/100) = 33.
                float rate = ((float) selectTianGongVO.growUpVO.ratio) / 100f;
                this.lab_rate.text = rate + "%";
                string str = string.Empty;
                string str2 = string.Empty;
                string str3 = string.Empty;
                TrumpVo trumpVO = selectTianGongVO.trumpVO;
                // With no trump, the name shows in red, the empty marker lab_wu appears, and all
                // three stat labels end up empty.
                if (trumpVO == null)
                {
                    this.lab_src.text = "[FF0000]" + LanguageManager.GetWord("TianGongProperty_200");
                    NGUITools.SetActive(this.lab_wu, true);
                }
                else
                {
                    NGUITools.SetActive(this.lab_wu, false);
                    this.lab_src.text = "[u]" + Com.Game.Module.Trump.TrumpLogic.GetGradeDes(trumpVO.pTrump.quality, trumpVO.SysTrump.name) + "[-]";
                    int index = 0;
                    foreach (KeyValuePair<Assets.Scripts.com.game.consts.PropertyConst, int> pair in trumpVO.propertyDic)
                    {
                        // Zero stats are skipped and do not advance the column counter.
                        if (pair.Value == 0)
                        {
                            continue;
                        }
                        // Rounding up means any positive stat with a positive ratio yields at
                        // least 1.
                        int num4 = (int) Math.Ceiling((double) ((pair.Value * rate) / 100f));
                        if (num4 > 0)
                        {
                            // Only positive bonuses advance the counter, which cycles 1, 2, 3, 1
                            // and so on. The first, fourth and seventh stats go to lab_prop1, for
                            // example.
                            if (++index == 4)
                            {
                                index = 1;
                            }
                            string str4 = string.Format("{0}：{1}", VoUtils.GetRoleAttr((int) pair.Key), num4);
                            str4 = str4 + "\n";
                            switch (index)
                            {
                                case 1:
                                    str = str + str4;
                                    break;

                                case 2:
                                    str2 = str2 + str4;
                                    break;

                                case 3:
                                    str3 = str3 + str4;
                                    break;
                            }
                        }
                    }
                }
                this.lab_prop1.text = str;
                this.lab_prop2.text = str2;
                this.lab_prop3.text = str3;
            }
        }

        /// <summary>
        /// Press-down opens the tip for the current trump, if there is one; release always closes
        /// TrumpTipsView.
        /// </summary>
        private void OnTrumpNamePress(GameObject go, bool state)
        {
            if (state)
            {
                TianGongItemVO selectTianGongVO = Singleton<TianGongMode>.Instance.selectTianGongVO;
                TrumpVo trumpVO = selectTianGongVO.trumpVO;
                if (trumpVO != null)
                {
                    Singleton<TipsManager>.Instance.openTrumpTips(trumpVO, go.GetComponent<UIWidgetContainer>(), PopupRule.A_AutoRule);
                }
            }
            else
            {
                Singleton<Assets.Scripts.com.game.module.Tips.TrumpTipsView>.Instance.CloseView();
            }
        }

        public override string url =>
            "UI/TianGong/TianGongProperty.assetbundle";

        public override bool isDestroy =>
            true;

        public override ViewLayer layerType =>
            ViewLayer.MiddleLayer;
    }
}
