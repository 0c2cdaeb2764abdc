namespace com.u3d.bases.display.character
{
    /// <summary>
    /// A follower: a copy of a player that fights beside it for a while (PlayerVo.followMasterId,
    /// followEndTime). It takes no buffs.
    /// </summary>
    public class FollowDisplay : PlayerDisplay
    {
    }
}
