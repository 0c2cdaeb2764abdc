// The host example: a console program that does the Unity player's part and no more. It puts the
// game's start component (Main) on a new GameObject, runs frames in real time (30 a second, dt 1/30 s)
// and, between two frames, runs at most one command typed on standard input (see Commands). It ends
// on "quit", on Application.Quit, or at the end of standard input once the last command has run.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    private const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool inputEnded = false;
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                lines.Enqueue(line);
            }
            Volatile.Write(ref inputEnded, true);
        });
        reader.IsBackground = true;
        reader.Start();

        GameObject main = new GameObject("Main");
        main.AddComponent(typeof(global::Main));

        Stopwatch clock = Stopwatch.StartNew();
        long frames = 0;
        while (!Application.quitRequested && !Commands.quit)
        {
            PlayerLoop.RunFrame(FrameTime);
            frames++;
            if (Application.quitRequested)
            {
                break;
            }

            if (UnityEngine.Time.unscaledTime + 1e-4f >= Commands.waitUntil)
            {
                string line;
                if (lines.TryDequeue(out line))
                {
                    string output = Commands.Execute(line);
                    if (output.Length > 0)
                    {
                        Console.Out.Write(output);
                        Console.Out.Flush();
                    }
                }
                else if (Volatile.Read(ref inputEnded) && lines.IsEmpty)
                {
                    break;
                }
            }

            // Keeps to real time: frame n ends no sooner than n/30 s after the start.
            double ahead = frames * FrameTime - clock.Elapsed.TotalSeconds;
            if (ahead > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }
        Console.Out.Flush();
        return 0;
    }
}
