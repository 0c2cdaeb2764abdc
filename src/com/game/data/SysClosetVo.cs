namespace com.game.data
{
    /// <summary>
    /// A costume row (table SysClosetVo, id = the costume's equipment id): skill lists the skill it
    /// gives, "[]" for none.
    /// </summary>
    public class SysClosetVo
    {
        public int id;
        public string skill;
    }
}
