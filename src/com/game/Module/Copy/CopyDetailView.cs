using com.game.manager;
using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.Copy
{
    /// <summary>
    /// A dungeon stage's card, opened from its point on the dungeon map: the stage's name.
    /// </summary>
    public class CopyDetailView : BaseView<CopyDetailView>
    {
        public override string url
        {
            get { return "UI/Copy/CopyDetailView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.TopLayer; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            FindInChild<UILabel>("name").text = BaseDataMgr.instance.GetMapVo(Singleton<CopyPointMode>.Instance.selectedCopyPoint).name;
        }
    }
}
