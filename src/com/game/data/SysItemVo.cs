namespace com.game.data
{
    /// <summary>
    /// A goods row (table SysItemVo): any item that is not equipment. color is the quality, 1
    /// white .. 7 dark gold; attr holds [property, amount] pairs, formula [material, count] and other
    /// a value of the item's own kind.
    /// </summary>
    public class SysItemVo
    {
        public int id;
        public string name;
        public int icon;
        public int type;
        public int subtype;
        public int color;
        public int lvl;
        public int price;
        public string value;
        public string attr;
        public string formula;
        public string other;
    }
}
