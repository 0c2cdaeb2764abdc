namespace com.game.module.map
{
    /// <summary>
    /// The sub-kinds of an adventure map (SysMapVo.subtype where the type is MAP_ADVENTURE).
    /// </summary>
    public enum MapAdventureType
    {
        /// <summary>The adventure fight: an opponent and his companion, the last of them to fall
        /// ending it (the subtype MapSubType.ADVENTRUE).</summary>
        BOSS_TEAM = 7
    }
}
