namespace com.game.module.map
{
    /// <summary>
    /// The kinds of map (SysMapVo.type).
    /// </summary>
    public enum MapType
    {
        MAP_CITY = 1,
        MAP_ARENA = 3,
        /// <summary>An activity map.</summary>
        TYPE_HUODONG = 4,
        /// <summary>An adventure map (its sub-kinds: MapAdventureType).</summary>
        MAP_ADVENTURE = 5
    }
}
