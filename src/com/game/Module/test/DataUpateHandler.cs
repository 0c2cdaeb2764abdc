namespace com.game.module.test
{
    /// <summary>
    /// A mode's data changed; code says what changed.
    /// </summary>
    public delegate void DataUpateHandler(object sender, int code);
}
