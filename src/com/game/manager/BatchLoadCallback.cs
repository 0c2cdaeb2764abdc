namespace com.game.manager
{
    /// <summary>
    /// Called once every asset of a BatchLoader.Load has loaded.
    /// </summary>
    public delegate void BatchLoadCallback();
}
