using System.Collections.Generic;
using com.game.module.test;
using PCustomDataType;

namespace Com.Game.Module.Friend
{
    /// <summary>
    /// A tab of the friends window that lists players (List) in FriendListItem rows under
    /// scrollView/grid, with "none" while there are none; redrawn when FriendMode tells UpdateCode.
    /// </summary>
    public abstract class FriendListTabView<T> : BaseView<T> where T : new()
    {
        private List<FriendListItem> rows;

        protected abstract IReadOnlyList<PRelationApply> List { get; }

        protected abstract int UpdateCode { get; }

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
            FriendListItem.ShowList(rows, FindInChild<UIGrid>("scrollView/grid"), FindChild("none"), List);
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
            if (code == UpdateCode)
            {
                HandleAfterOpenView();
            }
        }
    }
}
