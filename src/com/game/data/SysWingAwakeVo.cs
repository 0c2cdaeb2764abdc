namespace com.game.data
{
    /// <summary>
    /// An awaken level of a wing (table SysWingAwakeVo): the wing, the level, the stats it gives
    /// ("type,value,...") and what the next awakening costs, goods "item id,count".
    /// </summary>
    public class SysWingAwakeVo
    {
        public int id;
        public uint wing_id;
        public byte lv;
        public string att;
        public string goods;
    }
}
