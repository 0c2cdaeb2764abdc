namespace com.game.consts
{
    /// <summary>
    /// What an item id names: a trump (pet), a piece of equipment or any other goods.
    /// </summary>
    public enum ItemType
    {
        BaseGoods,
        Equip,
        Trump
    }
}
