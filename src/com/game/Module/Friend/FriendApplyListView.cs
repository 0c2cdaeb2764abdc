using System.Collections.Generic;
using com.game.module.test;
using PCustomDataType;

namespace Com.Game.Module.Friend
{
    /// <summary>
    /// The requests tab: a row a player who asks to befriend the player (FriendMode.applyList).
    /// </summary>
    public class FriendApplyListView : FriendListTabView<FriendApplyListView>
    {
        protected override IReadOnlyList<PRelationApply> List
        {
            get { return Singleton<FriendMode>.Instance.applyList; }
        }

        protected override int UpdateCode
        {
            get { return FriendMode.UPDATE_APPLY; }
        }
    }
}
