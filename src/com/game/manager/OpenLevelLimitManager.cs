using com.game.data;
using com.game.Public.Message;
using com.game.vo;

namespace com.game.manager
{
    /// <summary>
    /// Which game functions the player has reached: a function opens at the level its
    /// SysOpenLevelVo row gives; one without a row is open from the start.
    /// </summary>
    public class OpenLevelLimitManager
    {
        public static int GetOpenLevel(uint id)
        {
            SysOpenLevelVo vo = BaseDataMgr.instance.GetDataById<SysOpenLevelVo>(id);
            return vo == null ? 0 : vo.lvl;
        }

        /// <summary>Whether function id is open; with showTips a closed one tells at which level it opens.</summary>
        public static bool CheckOpenState(uint id, bool showTips = false)
        {
            int level = GetOpenLevel(id);
            if (MeVo.instance.Level >= level)
            {
                return true;
            }
            if (showTips)
            {
                SysOpenLevelVo vo = BaseDataMgr.instance.GetDataById<SysOpenLevelVo>(id);
                MessageManager.Show(string.Format(LanguageManager.GetWord("OpenLevelLimitManager_100"), vo.name, level));
            }
            return false;
        }
    }
}
