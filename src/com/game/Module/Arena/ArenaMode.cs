using com.game.module.test;
using com.game.vo;

namespace Com.Game.Module.Arena
{
    /// <summary>
    /// The arena fights. baseVsPlayerAttr is the player's stats as the fight began, without buffs.
    /// </summary>
    public class ArenaMode : BaseMode<ArenaMode>
    {
        public PlayerVo baseVsPlayerAttr;

        /// <summary>DataUpdate code: the fight is over; IsWin says whether the player won.</summary>
        public const int UPDATE_FIGHT_OVER = 1;
        public bool IsWin;

        public void FightOver(bool win)
        {
            IsWin = win;
            DataUpdate(UPDATE_FIGHT_OVER);
        }
    }
}
