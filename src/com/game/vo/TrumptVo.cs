/*
 * Two role data holders. TrumptVo carries a unit id, skill id, fight value and master references,
 * and TrapVo carries a trap id and delay. Each resolves its static table row lazily through
 * BaseDataMgr on first access.
 */
using com.game.data;
using com.game.manager;

namespace com.game.vo
{
    public class TrumptVo : BaseRoleVo
    {
        public uint trumpId;
        private SysTrumpVo _sysTrump;
        public uint SkillId;
        public uint fight = 0;

        public PlayerVo MasterVo;
        public com.u3d.bases.display.character.PlayerDisplay MasterDisplay;

        public SysTrumpVo SysTrump
        {
            get
            {
                // This is cached on first read, so trumpId must be set before SysTrump is used.
                if (_sysTrump == null)
                {
                    _sysTrump = BaseDataMgr.instance.GetSysTrump(trumpId);
                }
                return _sysTrump;
            }
        }
    }

    public class TrapVo : BaseRoleVo
    {
        private SysTrapVo _sysTrapVo;

        public enum TrapVoIdType
        {
            TYPE_SOLID = 1, //实体
            TYPE_LOCK = 2, // 法阵
            TYPE_THING = 3, // 道具
        }
        
        public uint TrapId;
        public float delay;

        public SysTrapVo SysTrapVo
        {
            get
            {
                // The row is looked up by TrapId on first read and kept. Changing TrapId later
                // does not reload it.
                if (_sysTrapVo == null)
                {
                    _sysTrapVo = BaseDataMgr.instance.GetDataById<SysTrapVo>(TrapId);
                }
                return _sysTrapVo;
            }
        }
    }
}
