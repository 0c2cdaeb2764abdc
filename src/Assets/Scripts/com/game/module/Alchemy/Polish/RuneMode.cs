using com.game.module.test;

namespace Assets.Scripts.com.game.module.Alchemy.Polish
{
    /// <summary>
    /// The runes' state.
    /// </summary>
    public class RuneMode : BaseMode<RuneMode>
    {
        /// <summary>Set when the runes in the bag changed, so the rune red dot is worked out anew.</summary>
        public bool NeedReCheckTips;
    }
}
