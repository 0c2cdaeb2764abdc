using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The program as the host starts it: Main on a new GameObject, frames, and the host's commands.
    /// One game runs for the whole test run, as the engine and the game keep their state in statics.
    /// </summary>
    public static class Game
    {
        private static bool started;

        public static void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            UnityEngine.Debug.verbose = false;
            new GameObject("Main").AddComponent<Main>();
            PlayerLoop.RunFrame(1f / 30);
        }

        /// <summary>Runs a host command (click, type, dump...) and one frame after it.</summary>
        public static string Do(string command)
        {
            string output = Commands.Execute(command);
            PlayerLoop.RunFrame(1f / 30);
            return output;
        }

        /// <summary>Runs frames until done() holds, for at most five seconds of real time.</summary>
        public static void RunUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                PlayerLoop.RunFrame(1f / 30);
                System.Threading.Thread.Sleep(5);
            }
            Assert.True(done());
        }

        public static string Label(string path)
        {
            return Commands.Find(path).GetComponent<UILabel>().text;
        }

        public static bool Active(string path)
        {
            GameObject go = Commands.Find(path);
            return go != null && go.activeInHierarchy;
        }
    }
}
