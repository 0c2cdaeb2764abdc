using System.Collections.Generic;
using com.game.module.test;

namespace Com.Game.Module.Friend
{
    /// <summary>
    /// The requests tab: a row a player who asks to befriend the player (FriendMode.applyList), redrawn when the requests reply comes in.
    /// </summary>
    public class FriendApplyListView : BaseView<FriendApplyListView>
    {
        private List<FriendListItem> rows;

        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        protected override void Init()
        {
            rows = new List<FriendListItem>();
        }

        protected override void HandleAfterOpenView()
        {
            updateView();
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<FriendMode>.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<FriendMode>.Instance.dataUpdated -= DataUpdated;
        }

        public override void DataUpdated(object sender, int code)
        {
            if (code == FriendMode.UPDATE_APPLY)
            {
                updateView();
            }
        }

        private void updateView()
        {
            FriendListItem.ShowList(rows, FindInChild<UIGrid>("scrollView/grid"), FindChild("none"), Singleton<FriendMode>.Instance.applyList);
        }
    }
}
