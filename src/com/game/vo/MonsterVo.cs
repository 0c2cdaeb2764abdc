using com.game.data;

namespace com.game.vo
{
    /// <summary>
    /// A monster on the map, with its config row.
    /// </summary>
    public class MonsterVo : BaseRoleVo
    {
        public SysMonsterVo MonsterVO;
        /// <summary>The config id of the monster (its SysMonsterVo row).</summary>
        public uint monsterId;
        /// <summary>The side it fights on: 1, the player's side.</summary>
        public int camp;
    }
}
