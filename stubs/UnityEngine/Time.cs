// Stand-in for the Unity engine: Time, advanced by PlayerLoop once a frame (time and deltaTime
// slowed by timeScale, the unscaled ones not); Debug writes to the console.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Unity reads the real clock here; this stub returns the sum of the steps passed to
        /// Advance, the same value as unscaledTime.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        /// <summary>
        /// Unity resets this when a scene loads; here it is always the same as time.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static float unscaledTime { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = 0;
            deltaTime = 0;
            unscaledTime = 0;
            unscaledDeltaTime = 0;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        /// <summary>When false, Log and LogWarning print nothing (errors still print).</summary>
        public static bool verbose = true;

        public static void Log(object message)
        {
            if (verbose) Console.Error.WriteLine("[log] " + message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            if (verbose) Console.Error.WriteLine("[warning] " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("[error] " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception e)
        {
            Console.Error.WriteLine("[exception] " + e);
        }
    }
}
