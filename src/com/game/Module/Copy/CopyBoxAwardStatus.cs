namespace Com.Game.Module.Copy
{
    /// <summary>
    /// A star box: not enough stars yet, enough (it can be taken), or taken.
    /// </summary>
    public enum CopyBoxAwardStatus
    {
        NotEnough,
        Enough,
        Get
    }
}
