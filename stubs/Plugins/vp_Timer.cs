// Stand-in for the vp_Timer plugin: delayed and repeated calls, run by the engine's frame loop
// through a hidden driver object. In(delay, callback[, iterations, interval][, handle]) and
// CancelAll(methodName), the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
    public delegate void Callback();

    /// <summary>Lets its holder cancel the timer it was given to.</summary>
    public class Handle
    {
        internal Entry entry;

        public bool Active
        {
            get { return entry != null && !entry.cancelled; }
        }

        public void Cancel()
        {
            if (entry != null)
            {
                entry.cancelled = true;
            }
        }
    }

    internal class Entry
    {
        public Callback callback;
        public float due;
        public float interval;
        public int iterations;
        public bool cancelled;
    }

    private static vp_Timer driver;
    private static readonly List<Entry> entries = new List<Entry>();

    public static void In(float delay, Callback callback, Handle timerHandle = null)
    {
        In(delay, callback, 1, delay, timerHandle);
    }

    /// <summary>Calls callback after delay, then every interval, iterations times in all (0: without end).</summary>
    public static void In(float delay, Callback callback, int iterations, float interval, Handle timerHandle = null)
    {
        if (driver == null)
        {
            GameObject go = new GameObject("vp_Timers");
            driver = go.AddComponent<vp_Timer>();
        }
        if (timerHandle != null)
        {
            timerHandle.Cancel();
        }
        Entry entry = new Entry { callback = callback, due = Time.time + delay, interval = interval, iterations = iterations };
        entries.Add(entry);
        if (timerHandle != null)
        {
            timerHandle.entry = entry;
        }
    }

    /// <summary>Cancels every timer whose callback is a method of that name.</summary>
    public static void CancelAll(string methodName)
    {
        foreach (Entry entry in entries)
        {
            if (entry.callback.Method.Name == methodName)
            {
                entry.cancelled = true;
            }
        }
    }

    public static void CancelAll()
    {
        foreach (Entry entry in entries)
        {
            entry.cancelled = true;
        }
    }

    private void Update()
    {
        foreach (Entry entry in entries.ToArray())
        {
            if (entry.cancelled || entry.due > Time.time + 1e-4f)
            {
                continue;
            }
            if (entry.iterations == 1)
            {
                entry.cancelled = true;
            }
            else
            {
                entry.iterations = Math.Max(0, entry.iterations - 1);
                entry.due += Math.Max(entry.interval, 1e-3f);
            }
            try
            {
                entry.callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        entries.RemoveAll(e => e.cancelled);
    }
}
