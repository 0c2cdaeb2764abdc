using com.game.module.test;

namespace Com.Game.Module.Guild.GuildBoss
{
    /// <summary>
    /// The network side of the guild boss, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class GuildBossControl : BaseControl<GuildBossControl>
    {
    }
}
