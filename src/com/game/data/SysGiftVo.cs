namespace com.game.data
{
    /// <summary>
    /// A gift (table SysGiftVo, read whole by BaseDataMgr.GetGiftPackList): the kind of gift (id:
    /// 1000001 the daily login, 1000003 the level, 1000004 the online gift), when it is due (type:
    /// the login day, the level or the online minutes) and the goods it gives, "[[id,count],...]".
    /// Several rows share an id; their order is the gifts' order.
    /// </summary>
    public class SysGiftVo
    {
        public uint id;
        public int type;
        public string goods;
    }
}
