namespace com.game.data
{
    /// <summary>
    /// An enhance level of equipment (table SysStrenthVo, id = the level reached): its success
    /// rate in hundredths of a percent, and its cost in enhance crystals (solid) and in gold
    /// (silver), one value per equipment position "[pos1,pos2,...]".
    /// </summary>
    public class SysStrenthVo
    {
        public int id;
        public int success;
        public string solid;
        public string silver;
    }
}
