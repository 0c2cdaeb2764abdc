using com.game.module.test;

namespace Com.Game.Module.LuckWand
{
    /// <summary>
    /// The network side of the lucky wand activity, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class LuckWandControl : BaseControl<LuckWandControl>
    {
    }
}
