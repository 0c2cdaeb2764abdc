namespace com.game.data
{
    /// <summary>
    /// A quality tier row (table SysColorVo, id = the tier): effect is the stat scale in percent,
    /// and raising an equipment to this tier takes number of item at grade need_lvl.
    /// </summary>
    public class SysColorVo
    {
        public int id;
        public int effect;
        public int item;
        public int number;
        public int need_lvl;
    }
}
