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
    }
}
