using com.game.module.test;

namespace com.game.module.battle
{
    /// <summary>
    /// The fight settings: IsHalfAutoSystem is true while the player's half-auto fighting is on (the
    /// player's role attacks on its own but does not walk off by itself).
    /// </summary>
    public class BattleMode : BaseMode<BattleMode>
    {
        public const int UPDATE_HALF_AUTO = 1;

        private bool isHalfAutoSystem;

        public bool IsHalfAutoSystem
        {
            get { return isHalfAutoSystem; }
            set
            {
                if (isHalfAutoSystem != value)
                {
                    isHalfAutoSystem = value;
                    DataUpdate(UPDATE_HALF_AUTO);
                }
            }
        }
    }
}
