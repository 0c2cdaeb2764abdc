namespace com.game.utils
{
    /// <summary>
    /// Random rolls. Random() rolls a chance in ten-thousandths (0..9999), so a roll below a rate of
    /// 2500 comes one time in four; Random(n) picks 0..n-1. Both roll UnityEngine.Random.
    /// </summary>
    public class MathUtils
    {
        public const int RATE_BASE = 10000;

        public static int Random()
        {
            return Random(RATE_BASE);
        }

        public static int Random(int n)
        {
            return UnityEngine.Random.Range(0, n);
        }
    }
}
