namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The list a TrumpSelectItem shows its pet in: AllRentViewMode, the guild's rented pets, with
    /// the time their rent ends.
    /// </summary>
    public enum SelectFromMode
    {
        AllRentViewMode
    }
}
