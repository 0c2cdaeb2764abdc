// Stand-in for the Unity engine: the device's screen (Screen, SleepTimeout) and Handheld. There is no
// device here: the screen has a fixed size, its sleep setting is only kept, and a vibration is logged.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        /// <summary>How long the screen stays lit without input (a SleepTimeout value, or seconds).</summary>
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }
}
