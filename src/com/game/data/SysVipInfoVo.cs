namespace com.game.data
{
    /// <summary>A VIP level (table SysVipInfoVo, id = the level, from 0): the VIP exp it takes.</summary>
    public class SysVipInfoVo
    {
        public uint id;
        public int exp;
    }
}
