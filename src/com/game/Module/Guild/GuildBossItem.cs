namespace Com.Game.Module.Guild
{
    /// <summary>
    /// A row of the guild boss list (FiveRefineItem's VoidDelegate still names it).
    /// </summary>
    public class GuildBossItem
    {
    }
}
