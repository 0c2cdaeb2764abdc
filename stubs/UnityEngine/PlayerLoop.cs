// Stand-in for the Unity engine's player loop. The host (stubs/UnityPlayer) or a test calls
// PlayerLoop.RunFrame(deltaTime) once a frame: Start for new behaviours, Update, due Invokes,
// coroutines, LateUpdate, then the destroys asked for during the frame. Time advances per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        private class DestroyEntry
        {
            public Object target;
            public float due;
        }

        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<DestroyEntry> destroys = new List<DestroyEntry>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void RunFrame(float dt)
        {
            Time.Advance(dt);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.isActiveAndEnabled && mb.awoken)
                {
                    mb.started = true;
                    object r = CallByName(mb, "Start", null);
                    if (r is IEnumerator e) StartCoroutine(mb, e, null);
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled) CallByName(mb, "Update", null);
            }
            RunInvokes();
            RunCoroutines();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled) CallByName(mb, "LateUpdate", null);
            }
            RunDestroys();
        }

        /// <summary>Runs frames of dt seconds until the given seconds have passed (unscaled).</summary>
        public static void Run(float seconds, float dt = 0.05f)
        {
            float end = Time.unscaledTime + seconds - dt / 2;
            do RunFrame(dt); while (Time.unscaledTime < end);
        }

        /// <summary>Forgets every object, behaviour and timer, and sets Time back to zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray()) go.destroyed = true;
            GameObject.all.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            Time.Reset();
        }

        /// <summary>The root objects that are alive, in creation order.</summary>
        public static List<GameObject> Roots()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in GameObject.all)
            {
                if (!go.destroyed && !go.asset && go.transform.parent == null) list.Add(go);
            }
            return list;
        }

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a method by name as the engine does (any visibility), if the type has it.</summary>
        public static object CallByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { target = mb, method = name, due = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(i => i.target == (object)mb && (name == null || i.method == name));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return invokes.Exists(i => i.target == (object)mb && i.method == name);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (i.due > Time.time + 1e-4f || !invokes.Contains(i)) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                if (i.target.isActiveAndEnabled || i.repeat <= 0) CallByName(i.target, i.method, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine(owner, routine, name);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null) return;
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == (object)owner && c.routine == routine) StopCoroutine(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == (object)owner && c.name == name) StopCoroutine(c);
            }
        }

        internal static void StopCoroutinesOf(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == (object)owner) StopCoroutine(c);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.Ready()) Step(c);
            }
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            object y = c.routine.Current;
            // A yielded WaitForEndOfFrame has no case of its own here. Like null or any other
            // value, it leaves waitUntil at -1, so the routine resumes in the next frame's
            // RunCoroutines, before LateUpdate. Unity instead resumes it at the end of the current
            // frame.
            c.waitUntil = y is WaitForSeconds w ? Time.time + w.seconds : -1f;
            c.waitFor = y as Coroutine;
            if (y is IEnumerator nested) c.waitFor = StartCoroutine(c.owner, nested, null);
            c.startFrame = Time.frameCount;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new DestroyEntry { target = obj, due = Time.time + delay });
        }

        private static void RunDestroys()
        {
            foreach (DestroyEntry d in destroys.ToArray())
            {
                if (d.due > Time.time + 1e-4f) continue;
                destroys.Remove(d);
                d.target.DestroyNow();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string name;
        internal bool done;
        internal float waitUntil = -1f;
        internal Coroutine waitFor;
        internal int startFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            this.owner = owner;
            this.routine = routine;
            this.name = name;
        }

        internal bool Ready()
        {
            if (startFrame == Time.frameCount) return false;
            if (waitFor != null && !waitFor.done) return false;
            return waitUntil < 0 || Time.time + 1e-4f >= waitUntil;
        }
    }
}
