namespace com.game.data
{
    /// <summary>
    /// A day of the monthly sign-in (table SysSignVo, id = the day from 1): the goods it gives,
    /// "id,count", and the VIP level that doubles them (0 for none).
    /// </summary>
    public class SysSignVo
    {
        public uint id;
        public string goods;
        public int vip;
    }
}
