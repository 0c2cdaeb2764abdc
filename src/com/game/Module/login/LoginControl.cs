using System.IO;
using com.game.module.test;
using Proto;

namespace com.game.module.login
{
    /// <summary>
    /// Connects to the chosen server and sends the login request (1.1).
    /// </summary>
    public class LoginControl : BaseControl<LoginControl>
    {
        /// <summary>Connects to server when not connected yet, then asks to log account in there.</summary>
        public void Login(string account, ServerInfo server)
        {
            if (server == null)
            {
                return;
            }
            if (!AppNet.gameNet.connected || AppNet.ip != server.IP || AppNet.port != server.Port)
            {
                AppNet.ip = server.IP;
                AppNet.port = server.Port;
                if (!AppNet.gameNet.connect())
                {
                    return;
                }
            }
            LoginMode.Instance.serverName = server.Name;
            LoginView.Instance.ServerId = server.Id;
            MemoryStream stream = new MemoryStream();
            Module_1.write_1_1(stream, account, (ushort)server.Id);
            AppNet.gameNet.send(stream, 1, 1);
        }
    }
}
