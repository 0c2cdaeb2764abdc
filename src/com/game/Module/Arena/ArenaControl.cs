using com.game;
using com.game.module.map;
using com.game.module.test;
using com.game.vo;
using com.u3d.bases.display.character;

namespace Com.Game.Module.Arena
{
    /// <summary>
    /// The arena fights' side of the map: a side whose player and pet are both dead has lost.
    /// </summary>
    public class ArenaControl : BaseControl<ArenaControl>
    {
        /// <summary>
        /// A pet died. On the arena map, when its master is dead too, the fight is over: the player
        /// won unless it was his own pet (ArenaMode.FightOver).
        /// </summary>
        public void OnePetDeath(PetDisplay petDisplay)
        {
            if (AppMap.Instance.mapParser.MapVo.type != (int)MapType.MAP_ARENA)
            {
                return;
            }
            PlayerVo master = petDisplay.GetMeVoByType<TrumpVo>().MasterVo;
            if (master.CurHp == 0)
            {
                ArenaMode.Instance.FightOver(master != MeVo.instance);
            }
        }
    }
}
