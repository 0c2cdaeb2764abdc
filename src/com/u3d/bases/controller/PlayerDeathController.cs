using com.game.module.test;
using com.u3d.bases.display.character;
using Com.Game.Module.Adventure;

namespace com.u3d.bases.controller
{
    /// <summary>
    /// Plays a player's death. A death during an adventure fight (its panel open) ends the fight
    /// (AdventureControl.OneHeroDeath).
    /// </summary>
    public class PlayerDeathController : DeathControllerBase
    {
        public override void Death()
        {
            base.Death();
            if (Singleton<AdventureFightView>.Instance.IsOpened)
            {
                Singleton<AdventureControl>.Instance.OneHeroDeath(MeController.GetMeByType<PlayerDisplay>());
            }
        }
    }
}
