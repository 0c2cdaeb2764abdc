namespace com.game.data
{
    /// <summary>
    /// A pet quality (table SysTrumpQuality, id = the quality, 1 white .. 7 dark gold): the
    /// equipment its five slots take, "[slot1,...,slot5]" (goods ids); a pet wearing all five
    /// may rise to the next quality.
    /// </summary>
    public class SysTrumpQuality
    {
        public int id;
        public string equips;
    }
}
