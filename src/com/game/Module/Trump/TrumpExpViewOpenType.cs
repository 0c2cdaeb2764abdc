namespace Com.Game.Module.Trump
{
    /// <summary>
    /// What TrumpExpView was opened from, and so what its id is: an exp item (BY_GOODSID, chosen at
    /// once), a pet (BY_TRUMPID) or nothing.
    /// </summary>
    public enum TrumpExpViewOpenType
    {
        BY_NONE,
        BY_GOODSID,
        BY_TRUMPID
    }
}
