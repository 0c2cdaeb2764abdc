namespace com.game.data
{
    /// <summary>
    /// A cave of the cave exploration (table SysExploration): its name, text, picture, difficulty
    /// (0 to 3 stars), the goods it may give ("[1001,1002]") and its map.
    /// </summary>
    public class SysExploration
    {
        public uint id;
        public string name;
        public string desc;
        public int res_id;
        public int star;
        public string reward_show;
        public int map_id;
    }
}
