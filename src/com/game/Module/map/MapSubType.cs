namespace com.game.module.map
{
    /// <summary>
    /// The sub-kinds of map (SysMapVo.subtype).
    /// </summary>
    public enum MapSubType
    {
        ADVENTRUE = 7
    }
}
