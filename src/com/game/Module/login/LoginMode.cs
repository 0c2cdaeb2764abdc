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

        /// <summary>False when the server has closed payment for the player: the mall hides its top-up.</summary>
        public bool PaymentOpened = true;

        /// <summary>What the channel's sign-in gives to pass back with each payment (none here).</summary>
        public string PayExtentInfo = "";
    }
}
