/*
 * One suit row. It parses group into trump ids and effect into an attribute and amount, and shows
 * each member's icon. The suit is marked active only when every member is held. effectActive
 * starts true and is only ever ANDed, so each instance needs a single setInfo call;
 * TianGongSuitView reads the flag after that call.
 */
namespace com.game.module.tiangong.view
{
    using com.game.data;
    using com.game.manager;
    using com.game.module.test;
    using com.game.utils;
    using com.game.vo;
    using UnityEngine;

    public class TianGongSuitItemView : SimpleView
    {
        private UILabel lab_name;
        private UILabel lab_effect;
        private UIGrid grid;
        private GameObject fabaoItemTemplate;
        private UILabel lab_fightPoint;
        private UILabel lab_active;
        public bool effectActive = true;

        protected override void Init()
        {
            this.lab_name = base.FindInChild<UILabel>("lab_name");
            this.lab_active = base.FindInChild<UILabel>("lab_active");
            this.lab_effect = base.FindInChild<UILabel>("lab_effect");
            this.grid = base.FindInChild<UIGrid>("grid");
            this.fabaoItemTemplate = base.FindChild("grid/fabaoItem");
        }

        public void setInfo(SysTianGongSuitVo vo)
        {
            int[] stringToInt = StringUtils.GetStringToInt(vo.group);
            int[] numArray2 = StringUtils.GetStringToInt(vo.effect);
            // The first two numbers of effect are the attribute id and the bonus amount.
            this.lab_effect.text = LanguageManager.GetWord("TianGongSuitItemView_100") + VoUtils.GetRoleAttr(numArray2[0]) + "+" + numArray2[1];
            foreach (int num in stringToInt)
            {
                TrumpVo trumpId = Singleton<TianGongMode>.Instance.GetHaveTrump((uint) num);
                // An empty group leaves the suit active.
                this.effectActive = this.effectActive && (trumpId != null);
                GameObject obj2 = NGUITools.AddChild(this.grid.gameObject, this.fabaoItemTemplate);
                obj2.SetActive(true);
                TrumpContainer component = obj2.transform.FindChild("item").gameObject.AddComponent<TrumpContainer>().initContainer();
                // A held member shows its own TrumpVo; a missing one is drawn from its id alone,
                // and setEnabled gets true only for missing members.
                if (trumpId != null)
                {
                    component.setTrumpVO(trumpId, false);
                }
                else
                {
                    component.setTrumpId((uint) num);
                }
                component.setEnabled(trumpId == null);
            }
            this.grid.Reposition();
            this.lab_name.text = $"[1094df]{vo.name}[-]";
            this.lab_active.text = this.effectActive ? $"[03cc04]{LanguageManager.GetWord("TianGongSuitItemView_400")}[-]" : $"[FF0000]{LanguageManager.GetWord("TianGongSuitItemView_500")}[-]";
        }
    }
}
