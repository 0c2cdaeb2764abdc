namespace com.game.module.test
{
    /// <summary>
    /// The UI layers, bottom to top. Each is a child of the UI root that views of that layer open under.
    /// </summary>
    public enum ViewLayer
    {
        BaseLayer,
        NoneLayer,
        MiddleLayer,
        HighLayer,
        TopLayer,
        TopUILabyer
    }
}
