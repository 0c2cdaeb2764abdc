using com.game.module.test;

namespace Com.Game.Module.Copy
{
    /// <summary>
    /// The dungeon screen. Its child "pointView" is the dungeon map (CopyPointView), which closes
    /// with it.
    /// </summary>
    public class CopyView : BaseView<CopyView>
    {
        public override string url
        {
            get { return "UI/Copy/CopyView.assetbundle"; }
        }

        public override ViewType viewType
        {
            get { return ViewType.CityView; }
        }

        protected override void Init()
        {
            CopyPointView.Instance.gameObject = FindChild("pointView");
        }

        protected override void HandleBeforeCloseView()
        {
            CopyPointView.Instance.CloseView();
        }
    }
}
