using System.Collections.Generic;
using com.game.module.test;
using PCustomDataType;

namespace Com.Game.Module.Friend
{
    /// <summary>
    /// The player's friends (12.1), the requests to befriend him (12.2: its red dot, ShowTips),
    /// the players near him (12.3) and the last search's finds (12.4). Each list's reply tells the
    /// views by its UPDATE_* code.
    /// </summary>
    public class FriendMode : BaseMode<FriendMode>
    {
        public const int UPDATE_FRIEND = 1;
        public const int UPDATE_APPLY = 2;
        public const int UPDATE_NEARBY = 3;
        public const int UPDATE_SEARCH = 6;

        public List<PRelationInfo> friendList = new List<PRelationInfo>();
        public List<PRelationApply> applyList = new List<PRelationApply>();
        public List<PRelationNear> nearByList = new List<PRelationNear>();
        public List<PRelationNear> searchResultList = new List<PRelationNear>();

        /// <summary>True while someone asks to befriend the player.</summary>
        public override bool ShowTips
        {
            get { return applyList.Count > 0; }
        }

        public void SetFriendList(List<PRelationInfo> list)
        {
            friendList = list;
            DataUpdate(UPDATE_FRIEND);
        }

        public void SetApplyList(List<PRelationApply> list)
        {
            applyList = list;
            DataUpdate(UPDATE_APPLY);
        }

        public void SetNearByList(List<PRelationNear> list)
        {
            nearByList = list;
            DataUpdate(UPDATE_NEARBY);
        }

        public void SetSearchResultList(List<PRelationNear> list)
        {
            searchResultList = list;
            DataUpdate(UPDATE_SEARCH);
        }

        public PRelationInfo findFriend(ulong roleId)
        {
            return friendList.Find(p => p.roleId == roleId);
        }

        public PRelationNear findNearByList(ulong roleId)
        {
            return nearByList.Find(p => p.roleId == roleId);
        }

        public PRelationApply findApplyList(ulong roleId)
        {
            return applyList.Find(p => p.roleId == roleId);
        }
    }
}
