using com.game.vo;

namespace com.u3d.bases.controller
{
    /// <summary>
    /// Plays a monster's queued attacks.
    /// </summary>
    public class MonsterAttackController : AttackControllerBase
    {
        /// <summary>Gives the monster back the defence of its shield once the buff that broke it ends.</summary>
        public void RecoveryShieldDef()
        {
            MonsterVo vo = MeController.GetMeVoByType<MonsterVo>();
            vo.Def = vo.MonsterVO.def;
        }
    }
}
