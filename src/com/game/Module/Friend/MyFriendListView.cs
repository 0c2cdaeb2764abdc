using System.Collections.Generic;
using com.game.module.test;

namespace Com.Game.Module.Friend
{
    /// <summary>
    /// The player's friends tab: a row a friend (FriendMode.friendList), redrawn when the friends reply comes in.
    /// </summary>
    public class MyFriendListView : BaseView<MyFriendListView>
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
            if (code == FriendMode.UPDATE_FRIEND)
            {
                updateView();
            }
        }

        private void updateView()
        {
            FriendListItem.ShowList(rows, FindInChild<UIGrid>("scrollView/grid"), FindChild("none"), Singleton<FriendMode>.Instance.friendList);
        }
    }
}
