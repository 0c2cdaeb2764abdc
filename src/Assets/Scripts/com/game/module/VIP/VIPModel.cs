using com.game.module.test;

namespace Assets.Scripts.com.game.module.VIP
{
    /// <summary>
    /// The player's VIP level and the VIP exp gathered toward the next one (its views repaint on
    /// code 1).
    /// </summary>
    public class VIPModel : BaseMode<VIPModel>
    {
        public uint vipLevel;
        public uint exp;
    }
}
