namespace Com.Game.Module.Role
{
    using com.game.module.test;

    /// <summary>
    /// The wardrobe: the costumes (fashions and god weapons) and how far their stars go.
    /// </summary>
    public class ClosetMode : BaseMode<ClosetMode>
    {
        /// <summary>The highest star a costume reaches; at it an unworn costume gives its full stats.</summary>
        public const int Fashion_Max_Star = 10;

        /// <summary>Set when the materials in the bag changed, so the wardrobe's red dot is worked out anew.</summary>
        public bool NeedReCheckTips;
    }
}
