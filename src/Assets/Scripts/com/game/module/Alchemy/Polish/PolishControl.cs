using com.game.module.test;

namespace Assets.Scripts.com.game.module.Alchemy.Polish
{
    /// <summary>
    /// The polish tab's network side, created with the other controls when the player enters the
    /// world. The polish tab sends nothing yet, so it listens for nothing.
    /// </summary>
    public class PolishControl : BaseControl<PolishControl>
    {
    }
}
