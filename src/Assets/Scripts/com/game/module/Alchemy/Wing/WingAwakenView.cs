using com.game.manager;
using com.game.module.test;
using UnityEngine;

namespace Assets.Scripts.com.game.module.Alchemy.Wing
{
    /// <summary>
    /// The wing screen's awaken panel (child "awaken" of WingView): the shown wing's awaken level
    /// (its stars) and the awaken button (51.6). playStarTween shows the stars rise from the level
    /// before.
    /// </summary>
    class WingAwakenView : BaseView<WingAwakenView>
    {
        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_awaken").onClick = delegate(GameObject go)
            {
                uint wingId = Singleton<WingView>.Instance.curSeclectGoodsId;
                if (wingId != 0)
                {
                    Singleton<WingControl>.Instance.request6(wingId, Singleton<WingMode>.Instance.autoBuyItem_awaken);
                }
            };
        }

        protected override void HandleAfterOpenView()
        {
            FindInChild<UILabel>("starUp").text = string.Empty;
        }

        /// <summary>Shows the wing info of WingMode (WingView calls it as the info comes).</summary>
        public void show()
        {
            byte star = Singleton<WingMode>.Instance.GetWingStar(Singleton<WingView>.Instance.curSeclectGoodsId);
            FindInChild<UILabel>("star").text = string.Format(LanguageManager.GetWord("WingAwakenView_100"), star);
        }

        public void playStarTween(uint wingId, byte oldLv)
        {
            UILabel starUp = FindInChild<UILabel>("starUp");
            starUp.text = string.Format(LanguageManager.GetWord("WingAwakenView_200"), oldLv, Singleton<WingMode>.Instance.GetWingStar(wingId));
            starUp.transform.localScale = Vector3.one * 0.5f;
            TweenScale.Begin(starUp.gameObject, 0.3f, Vector3.one);
        }
    }
}
