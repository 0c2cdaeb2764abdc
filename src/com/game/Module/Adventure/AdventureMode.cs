using com.game.module.test;
using com.game.vo;

namespace Com.Game.Module.Adventure
{
    /// <summary>
    /// The adventure fights. baseVsPlayerAttr is the player's stats as the fight began, without buffs.
    /// </summary>
    public class AdventureMode : BaseMode<AdventureMode>
    {
        public PlayerVo baseVsPlayerAttr;
    }
}
