namespace Com.Game.Module.Friend
{
    /// <summary>
    /// The tabs of the friends window: the player's friends, players to befriend, requests to him.
    /// </summary>
    public enum FriendViewType
    {
        MyFriend,
        FriendRecommend,
        FriendApply
    }
}
