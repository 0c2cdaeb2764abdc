/*
 * Shows which goods the player is missing: the goods' name, coloured by quality, plus a fixed hint
 * text. OpenTheView stores the goods id before it opens the view, and HandleAfterOpenView fills
 * both labels from that id each time the view opens.
 */
using com.game.consts;
using com.game.manager;
using com.game.module.test;
using UnityEngine;

namespace Assets.Scripts.com.game.module.Role.Goods
{
    /// <summary>
    /// Tells the player which goods they lack, by name in its quality colour, when an action needs
    /// more of it than they hold.
    /// </summary>
    public class GoodsGuideToGetView : BaseView<GoodsGuideToGetView>
    {
        private UILabel nameLabel;
        private UILabel tipsLabel;

        /// <summary>
        /// Set by OpenTheView before OpenView. HandleAfterOpenView therefore sees the id passed in
        /// by the latest call.
        /// </summary>
        private uint goodsId;

        public override string url
        {
            get { return "UI/Bag/GoodsGuideToGetView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.HighLayer; }
        }

        protected override void Init()
        {
            nameLabel = FindInChild<UILabel>("name");
            tipsLabel = FindInChild<UILabel>("tips");
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go)
            {
                CloseView();
            };
        }

        public void OpenTheView(uint goodsId)
        {
            this.goodsId = goodsId;
            OpenView();
        }

        protected override void HandleAfterOpenView()
        {
            string name;
            Color color;
            // GetNameColor returns both the display name and its quality colour, and the name
            // label takes both.
            GoodsConst.GetNameColor(goodsId, out name, out color);
            nameLabel.text = name;
            nameLabel.color = color;
            tipsLabel.text = LanguageManager.GetWord("GoodsGuideToGetView_100");
        }
    }
}
