namespace com.game.start
{
    /// <summary>
    /// The modes a build runs in (AppStart.RunMode).
    /// </summary>
    public class RunMode
    {
        /// <summary>Against a test server, with no SDK (sign-in, payment) behind the game.</summary>
        public const int TEST_SERVER = 0;
    }
}
