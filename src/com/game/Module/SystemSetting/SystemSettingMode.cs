using com.game.module.test;

namespace Com.Game.Module.SystemSetting
{
    /// <summary>
    /// The player's settings.
    /// </summary>
    public class SystemSettingMode : BaseMode<SystemSettingMode>
    {
        /// <summary>Other players' roles are hidden on the map.</summary>
        public bool HidePlayerInMap;

        /// <summary>The main screen's chat lines are hidden.</summary>
        public bool HideMainViewChat;
    }
}
