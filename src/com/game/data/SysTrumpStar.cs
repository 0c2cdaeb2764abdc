namespace com.game.data
{
    /// <summary>
    /// A pet star (table SysTrumpStar, id = the star reached): the soul stones of the pet that
    /// raising it to this star costs.
    /// </summary>
    public class SysTrumpStar
    {
        public int id;
        public int stone;
    }
}
