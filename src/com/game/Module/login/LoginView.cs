/*
 * The login screen finds its input and labels once in Init. It sends the server button to the
 * server list and the enter button to LoginControl.Login with the typed account and Info. On each
 * opening, if no server is chosen yet, it picks the one with ServerId, else the default, and then
 * shows that server's name and state.
 */
using com.game.manager;
using com.game.module.test;
using UnityEngine;

namespace com.game.module.login
{
    /// <summary>
    /// The login screen: the account, the chosen server, the server-list button and the enter button.
    /// </summary>
    public class LoginView : BaseView<LoginView>
    {
        private UIInput account;
        private UILabel serverName;
        private UILabel serverState;

        /// <summary>The chosen server.</summary>
        public ServerInfo Info { get; set; }

        /// <summary>The id of the server last logged in to.</summary>
        public int ServerId { get; set; }

        public override string url
        {
            get { return "UI/Login/LoginView.assetbundle"; }
        }

        protected override void Init()
        {
            account = FindInChild<UIInput>("account");
            serverName = FindInChild<UILabel>("server/name");
            serverState = FindInChild<UILabel>("server/state");
            FindInChild<Button>("server").onClick = delegate(GameObject obj)
            {
                SelectServerView.Instance.OpenView();
            };
            FindInChild<Button>("btn_enter").onClick = delegate(GameObject obj)
            {
                // account.value is read at click time, so the last typed account is sent; a null
                // Info makes Login return at once.
                LoginControl.Instance.Login(account.value, Info);
            };
        }

        protected override void HandleAfterOpenView()
        {
            if (Info == null)
            {
                // An Info set earlier is kept; an id missing from the list falls back to the
                // recommended or newest server, and Info stays null only when the list is empty.
                Info = SelectServerMode.Instance.GetServerInfoByServerId(ServerId) ?? SelectServerMode.Instance.GetDefaultServer();
            }
            SetCurrentServerInfo();
        }

        public void SetCurrentServerInfo()
        {
            if (Info == null)
            {
                serverName.text = LanguageManager.GetWord("LoginView_100");
                serverState.text = "";
                return;
            }
            // GetStateColor serves as the format string, with the id, the server word and the name
            // joined as its one argument.
            serverName.text = string.Format(Info.GetStateColor(), Info.Id + LanguageManager.GetWord("SelectServerView_300") + " " + Info.Name);
            serverState.text = Info.ServerStateStr();
        }
    }
}
