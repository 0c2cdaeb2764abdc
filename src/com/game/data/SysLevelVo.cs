namespace com.game.data
{
    /// <summary>
    /// A realm (table SysLevelVo, id = the realm's level): its name, shown on the realm board.
    /// </summary>
    public class SysLevelVo
    {
        public int id;
        public string lvl_name;
    }
}
