namespace com.game.data
{
    /// <summary>
    /// A TianGong slot (table SysTianGongVo, id = the slot's id): its name and the player level
    /// that unlocks it (lvl).
    /// </summary>
    public class SysTianGongVo
    {
        public int id;
        public string name;
        public int lvl;
    }
}
