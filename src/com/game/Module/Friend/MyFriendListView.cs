using System.Collections.Generic;
using com.game.module.test;
using PCustomDataType;

namespace Com.Game.Module.Friend
{
    /// <summary>
    /// The player's friends tab: a row a friend (FriendMode.friendList).
    /// </summary>
    public class MyFriendListView : FriendListTabView<MyFriendListView>
    {
        protected override IReadOnlyList<PRelationApply> List
        {
            get { return Singleton<FriendMode>.Instance.friendList; }
        }

        protected override int UpdateCode
        {
            get { return FriendMode.UPDATE_FRIEND; }
        }
    }
}
