namespace com.game.data
{
    /// <summary>
    /// A team dungeon (table SysTeamCopyVo): its name, the level it opens at and the fight value
    /// advised.
    /// </summary>
    public class SysTeamCopyVo
    {
        public int id;
        public string name;
        public int lvl;
        public uint need_fight;
    }
}
