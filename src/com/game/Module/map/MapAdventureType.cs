namespace com.game.module.map
{
    /// <summary>
    /// The sub-kinds of an adventure map (SysMapVo.subtype where the type is MAP_ADVENTURE).
    /// </summary>
    public enum MapAdventureType
    {
        /// <summary>A boss fought by the player's team.</summary>
        BOSS_TEAM = 1
    }
}
