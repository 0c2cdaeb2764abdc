namespace com.game.module.test
{
    /// <summary>
    /// A mode's data changed; code says what changed and param carries the change.
    /// </summary>
    public delegate void DataUpateHandlerWithParam(object sender, int code, object param);
}
