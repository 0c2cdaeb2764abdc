using com.game.vo;
using com.u3d.bases.display.character;

namespace com.game.manager
{
    /// <summary>
    /// The monsters on the map, by id: the roles of AppMap's monster list.
    /// </summary>
    public class MonsterMgr
    {
        /// <summary>The vo of the monster with that id (as text) on the map, or null.</summary>
        public MonsterVo GetMonster(string id)
        {
            MonsterDisplay display = AppMap.Instance.GetMonster(id);
            return display == null ? null : display.MonsterVo;
        }
    }
}
