using com.game.consts;
using com.game.vo;
using Com.Game.Module.Manager;
using Com.Game.Module.Tips;
using Com.Game.Module.Trump;

namespace Assets.Scripts.com.game.module.Tips
{
    /// <summary>
    /// The tips of a trump: its icon, its name in the colour of its quality, its level, fight value
    /// and description.
    /// </summary>
    public class TrumpTipsView : TipsView<TrumpTipsView>
    {
        private TrumpVo trump;

        public override string url
        {
            get { return "UI/Tips/TrumpTipsView.assetbundle"; }
        }

        public void openView(TrumpVo trump, PopupRule rule, float x, float y)
        {
            this.trump = trump;
            OpenAt(rule, x, y);
        }

        protected override void HandleAfterOpenView()
        {
            ItemManager.Instance.InitItem(FindChild("item"), trump.trumpId, ItemType.Trump);
            FindInChild<UILabel>("name").text = TrumpLogic.GetGradeDes(trump.pTrump.quality, trump.SysTrump.name);
            FindInChild<UILabel>("level").text = "Lv." + trump.pTrump.level;
            FindInChild<UILabel>("fight").text = trump.fight.ToString();
            FindInChild<UILabel>("desc").text = trump.SysTrump.desc;
        }
    }
}
