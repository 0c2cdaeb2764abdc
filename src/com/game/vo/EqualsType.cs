namespace com.game.vo
{
    /// <summary>
    /// How a state check compares the requested state with its value.
    /// </summary>
    public enum EqualsType
    {
        Equals,
        Less,
        Greater,
        NotEqual
    }
}
