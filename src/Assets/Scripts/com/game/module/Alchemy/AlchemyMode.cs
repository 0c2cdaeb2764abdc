using com.game.module.test;

namespace Assets.Scripts.com.game.module.Alchemy
{
    /// <summary>
    /// The forge's state.
    /// </summary>
    public class AlchemyMode : BaseMode<AlchemyMode>
    {
        /// <summary>Set when the bag changed in a way that may change the forge's red dot.</summary>
        public bool NeedReCheckTips;
    }
}
