namespace com.game.start
{
    /// <summary>
    /// What the build runs as, set at the start (Main.Start): the SDK channel it is for and its run mode.
    /// </summary>
    public class AppStart
    {
        /// <summary>The SDK channel (an SDKChannelConstants value), the SDK wrapper's setting.</summary>
        public static int SDKType;

        /// <summary>A RunMode value. On the test server nothing is reported to the SDK and nothing can be paid.</summary>
        public static int RunMode;
    }
}
