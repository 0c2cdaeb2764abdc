using System;
using com.game.manager;

namespace com.game.utils
{
    /// <summary>
    /// Times as the UI shows them: a server timestamp (seconds since 1970, UTC) as a local date, and
    /// a span of seconds as a countdown.
    /// </summary>
    public class TimeUtil
    {
        public static DateTime GetTime(long timestamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
        }

        /// <summary>The day of a timestamp, e.g. 2015-03-09.</summary>
        public static string GetTimeYyyymmdd2(long timestamp)
        {
            return GetTime(timestamp).ToString("yyyy-MM-dd");
        }

        /// <summary>Minutes and seconds, e.g. 125 gives 02:05 (minutes go past 59).</summary>
        public static string GetTimeMmss(int seconds)
        {
            return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }

        /// <summary>Hours, minutes and seconds, e.g. 3725 gives 01:02:05.</summary>
        public static string GetTimeHhmmss(int seconds)
        {
            return string.Format("{0:00}:{1}", seconds / 3600, GetTimeMmss(seconds % 3600));
        }

        /// <summary>Days, then hours, minutes and seconds, e.g. 90125 gives 1d 01:02:05.</summary>
        public static string GetTimeDdHhmmss(int seconds)
        {
            return string.Format(LanguageManager.GetWord("TimeUtil_100"), seconds / 86400, GetTimeHhmmss(seconds % 86400));
        }
    }
}
