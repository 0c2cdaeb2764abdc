namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The state of one of a pet's five equipment slots (TrumpLogic.CheckEquip). Up to
    /// PICNOTENOUGH the slot is empty: its item can be made from pieces in the bag (WEAR_TEMP), is
    /// in the bag and can be put on (PICFREEEQUIP), does not exist at the pet's quality
    /// (FORVER_LOCK), needs a higher pet level (TIME_LOCK) or is lacking (PICNOTENOUGH). WEARED:
    /// the pet wears it.
    /// </summary>
    public enum EquipState
    {
        WEAR_TEMP = 0,
        PICFREEEQUIP = 1,
        FORVER_LOCK = 2,
        TIME_LOCK = 3,
        PICNOTENOUGH = 4,
        WEARED = 5
    }
}
