using com.game.module.test;

namespace Com.Game.Module.SystemSetting
{
    /// <summary>
    /// The network side of the settings, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class SystemSettingControl : BaseControl<SystemSettingControl>
    {
    }
}
