using com.game.module.test;
using com.game.vo;

namespace Assets.Scripts.com.game.module.StateLevel
{
    /// <summary>
    /// The state-level (devil) activity. DevilMeBaseAttrVo is the player's stats as the fight began,
    /// without buffs.
    /// </summary>
    public class StateLevelModel : BaseMode<StateLevelModel>
    {
        public PlayerVo DevilMeBaseAttrVo;
    }
}
