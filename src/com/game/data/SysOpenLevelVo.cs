namespace com.game.data
{
    /// <summary>
    /// A game function's opening row (table SysOpenLevelVo, id = the function, a view's panelID):
    /// the function opens at player level lvl.
    /// </summary>
    public class SysOpenLevelVo
    {
        public int id;
        public string name;
        public int lvl;
    }
}
