/*
 * Static wrappers for Unity device calls: one vibrates a handheld, the other keeps the screen
 * awake and the app running in the background.
 */
using UnityEngine;

namespace com.game.utils
{
    public class PhoneUtil {
        public PhoneUtil() {
        }

        public static void Vibrate() {
			Handheld.Vibrate();
        }

        public static void DonotSleep() {
            Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
		Application.runInBackground = true;
        }
    }
}
