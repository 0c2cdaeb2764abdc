using com.game.module.test;

namespace com.game.module.login
{
    /// <summary>
    /// Login state: the server the player logs in to.
    /// </summary>
    public class LoginMode : BaseMode<LoginMode>
    {
        /// <summary>The server list changed.</summary>
        public readonly int UPDATE_SERVER = 1;

        public string serverName = "";
    }
}
