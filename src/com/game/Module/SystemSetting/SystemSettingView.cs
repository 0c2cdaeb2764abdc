using com.game.module.main;
using com.game.module.test;

namespace Com.Game.Module.SystemSetting
{
    /// <summary>
    /// The settings window (the main UI's settings button): a toggle that hides the main UI's chat
    /// lines (at once, through MainLeftView) and one that hides other players on the map (PlayerDisplay
    /// reads it as their pets come); the close button closes it.
    /// </summary>
    public class SystemSettingView : BaseView<SystemSettingView>
    {
        private UIToggle chkHideChat;
        private UIToggle chkHidePlayer;

        public override string url
        {
            get { return "UI/SystemSetting/SystemSettingView.assetbundle"; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate { CloseView(); };
            chkHideChat = FindInChild<UIToggle>("chb_hideChat");
            chkHideChat.onStateChange = delegate(bool state)
            {
                Singleton<SystemSettingMode>.Instance.HideMainViewChat = state;
                MainLeftView.Instance.ChatViewShow = !state;
            };
            chkHidePlayer = FindInChild<UIToggle>("chb_hidePlayer");
            chkHidePlayer.onStateChange = delegate(bool state)
            {
                Singleton<SystemSettingMode>.Instance.HidePlayerInMap = state;
            };
        }

        protected override void HandleAfterOpenView()
        {
            chkHideChat.value = Singleton<SystemSettingMode>.Instance.HideMainViewChat;
            chkHidePlayer.value = Singleton<SystemSettingMode>.Instance.HidePlayerInMap;
        }
    }
}
