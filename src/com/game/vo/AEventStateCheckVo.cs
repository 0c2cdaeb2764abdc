namespace com.game.vo
{
    /// <summary>
    /// A state check of a clip: when the requested state compares to value by eqType, actionId plays.
    /// </summary>
    public class AEventStateCheckVo
    {
        public EqualsType eqType;
        public int value;
        public string actionId;
    }
}
