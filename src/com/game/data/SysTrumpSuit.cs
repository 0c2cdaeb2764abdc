namespace com.game.data
{
    /// <summary>
    /// A line-up suit (table SysTrumpSuit): a bonus that a line-up earns when it holds the suit's
    /// pets. type 1: contents are (title, count) pairs, "[4,2]" two pets of title 4; another type:
    /// contents are the config ids of the pets it needs. desc tells the bonus.
    /// </summary>
    public class SysTrumpSuit
    {
        public int id;
        public string name;
        public int type;
        public string contents;
        public int icon;
        public string desc;
    }
}
