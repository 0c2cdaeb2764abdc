namespace com.game.data
{
    /// <summary>
    /// A pet level (table SysTrumpGropUp, id = the level): the exp that fills it.
    /// </summary>
    public class SysTrumpGropUp
    {
        public int id;
        public int exp;
    }
}
