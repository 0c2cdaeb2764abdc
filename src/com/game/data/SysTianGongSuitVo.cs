namespace com.game.data
{
    /// <summary>
    /// A TianGong suit (table SysTianGongSuitVo): active while every pet of its group (config ids
    /// "[301,302]") is set in a slot; it then gives effect ("[property, amount]") and fight_point.
    /// </summary>
    public class SysTianGongSuitVo
    {
        public int id;
        public string name;
        public string group;
        public string effect;
        public int fight_point;
    }
}
