using com.game.module.test;

namespace Com.Game.Module.SystemSetting
{
    /// <summary>
    /// The settings window (the main UI's settings button); the close button closes it.
    /// </summary>
    public class SystemSettingView : BaseView<SystemSettingView>
    {
        public override string url
        {
            get { return "UI/SystemSetting/SystemSettingView.assetbundle"; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate { CloseView(); };
        }
    }
}
