namespace com.game.consts
{
    /// <summary>What a post to the player's social page tells of (its reward is asked by this type).</summary>
    public enum FacebookShareType : byte
    {
        LEVEL_UP = 1,
        GET_TRUMP = 2
    }
}
