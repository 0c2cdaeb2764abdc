namespace com.game.manager
{
    /// <summary>
    /// Called with the asset once it is loaded.
    /// </summary>
    public delegate void LoadAssetFinish<T>(T asset) where T : UnityEngine.Object;
}
