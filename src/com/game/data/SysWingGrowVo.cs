namespace com.game.data
{
    /// <summary>
    /// A wing growth level (table SysWingGrowVo, id = the level): the most hp, att and def the
    /// growth adds at this level, and what leveling on costs: goods "item id,count" and gold.
    /// </summary>
    public class SysWingGrowVo
    {
        public int id;
        public uint hp;
        public uint att;
        public uint def;
        public string goods;
        public uint gold;
    }
}
