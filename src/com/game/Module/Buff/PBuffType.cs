namespace Com.Game.Module.Buff
{
    /// <summary>
    /// Whose buff a buff request names (the obj_type of 35.2, 35.4 and 35.5).
    /// </summary>
    public enum PBuffType
    {
        Player_Other = 1,
        Monster = 2,
        Pet = 3
    }
}
