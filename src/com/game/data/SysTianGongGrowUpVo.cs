namespace com.game.data
{
    /// <summary>
    /// A TianGong slot level (table SysTianGongGrowUpVo, id = the level): the exp that fills it and
    /// the share of its pet's stats the slot gives, in hundredths of a percent (ratio).
    /// </summary>
    public class SysTianGongGrowUpVo
    {
        public int id;
        public int exp;
        public int ratio;
    }
}
