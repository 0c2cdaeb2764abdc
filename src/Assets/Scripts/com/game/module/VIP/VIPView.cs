/*
 * Shows VIPModel's level and exp when the view opens. The close button closes it, and isDestroy is
 * true.
 */
using com.game.module.test;
using UnityEngine;

namespace Assets.Scripts.com.game.module.VIP
{
    /// <summary>The VIP screen: the player's VIP level ("level") and its exp ("exp").</summary>
    public class VIPView : BaseView<VIPView>
    {
        public override string url
        {
            get { return "UI/VIP/VIPView.assetbundle"; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            // Level 3, for example, shows as "VIP3".
            FindInChild<UILabel>("level").text = "VIP" + VIPModel.Instance.vipLevel;
            FindInChild<UILabel>("exp").text = VIPModel.Instance.exp.ToString();
        }
    }
}
