namespace Com.Game.Module.Trump
{
    /// <summary>
    /// What TrumpUpView shows: a pet that gained a star, or one that rose a quality.
    /// </summary>
    public enum TrumpUpType
    {
        upStar,
        upQuality
    }
}
