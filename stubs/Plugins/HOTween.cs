// Stand-in for the HOTween tween plugin (namespace Holoville.HOTween): HOTween.To tweens properties
// or fields of a target (float, Vector2, Vector3, Color) to the values TweenParms.Prop names, after
// its Delay, eased out, and then runs its OnComplete. A Sequence plays the tweens appended to it one
// after another, Loops times (a Yoyo loop plays it backwards). The engine's frame loop drives them
// through a hidden object; a tween whose target object is destroyed stops.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal readonly List<bool> relative = new List<bool>();
        internal float delay;
        internal TweenDelegate.TweenCallback onComplete;

        /// <summary>Tweens the target's property or field to endValue (by it, when isRelative).</summary>
        public TweenParms Prop(string propName, object endValue, bool isRelative = false)
        {
            props.Add(new KeyValuePair<string, object>(propName, endValue));
            relative.Add(isRelative);
            return this;
        }

        public TweenParms Delay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback function)
        {
            onComplete = function;
            return this;
        }
    }

    public class SequenceParms
    {
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;

        /// <summary>How many times the sequence plays (-1: without end), and how each loop starts.</summary>
        public SequenceParms Loops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }
    }

    /// <summary>Something the frame loop plays: a tween or a sequence.</summary>
    public abstract class ABSTweenComponent
    {
        /// <summary>Moves on by dt seconds; false once it has ended.</summary>
        internal abstract bool Advance(float dt);
    }

    public class Tweener : ABSTweenComponent
    {
        private readonly object target;
        private readonly float duration;
        private readonly TweenParms parms;
        private readonly MemberInfo[] members;
        private object[] from;
        private bool completed;
        private float elapsed;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
            members = new MemberInfo[parms.props.Count];
            for (int i = 0; i < members.Length; i++)
            {
                string name = parms.props[i].Key;
                Type type = target.GetType();
                members[i] = (MemberInfo)type.GetProperty(name) ?? type.GetField(name);
            }
        }

        /// <summary>Seconds it takes, its delay included.</summary>
        internal float Length
        {
            get { return parms.delay + duration; }
        }

        internal bool TargetGone
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        internal override bool Advance(float dt)
        {
            elapsed += dt;
            GoTo(elapsed);
            return !completed && !TargetGone;
        }

        /// <summary>
        /// Sets the values for the time since the tween began (its delay included). It takes its
        /// start values when its delay first ends.
        /// </summary>
        internal void GoTo(float time)
        {
            if (TargetGone || (from == null && time < parms.delay))
            {
                return;
            }
            if (from == null)
            {
                from = new object[members.Length];
                for (int i = 0; i < members.Length; i++) from[i] = Get(members[i]);
            }
            float t = duration > 0f ? Mathf.Clamp01((time - parms.delay) / duration) : time < parms.delay ? 0f : 1f;
            float eased = 1f - (1f - t) * (1f - t);
            for (int i = 0; i < members.Length; i++)
            {
                object end = parms.props[i].Value;
                if (parms.relative[i]) end = Add(from[i], end);
                Set(members[i], Lerp(from[i], end, eased));
            }
            if (t >= 1f && !completed)
            {
                completed = true;
                if (parms.onComplete != null) parms.onComplete();
            }
            else if (t < 1f)
            {
                completed = false;
            }
        }

        private object Get(MemberInfo m)
        {
            return m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target);
        }

        private void Set(MemberInfo m, object value)
        {
            if (m is PropertyInfo p) p.SetValue(target, value);
            else ((FieldInfo)m).SetValue(target, value);
        }

        private static object Add(object a, object b)
        {
            if (a is Vector3 v3) return v3 + (Vector3)b;
            if (a is Vector2 v2) return v2 + (Vector2)b;
            if (a is Color c)
            {
                Color d = (Color)b;
                return new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a);
            }
            return Convert.ToSingle(a) + Convert.ToSingle(b);
        }

        private static object Lerp(object a, object b, float t)
        {
            if (a is Vector3 v3) return v3 + ((Vector3)b - v3) * t;
            if (a is Vector2 v2) return v2 + ((Vector2)b - v2) * t;
            if (a is Color c) return Color.Lerp(c, (Color)b, t);
            float fa = Convert.ToSingle(a);
            return fa + (Convert.ToSingle(b) - fa) * t;
        }
    }

    public class Sequence : ABSTweenComponent
    {
        private readonly SequenceParms parms;
        private readonly List<Tweener> items = new List<Tweener>();
        private readonly List<float> starts = new List<float>();
        private float length;
        private float elapsed;

        public Sequence(SequenceParms parms)
        {
            this.parms = parms;
        }

        /// <summary>Puts the tween at the end of the sequence (it no longer plays on its own); gives the sequence's length.</summary>
        public float Append(Tweener tween)
        {
            HOTween.Remove(tween);
            starts.Add(length);
            items.Add(tween);
            length += tween.Length;
            return length;
        }

        public void Play()
        {
            HOTween.Add(this);
        }

        internal override bool Advance(float dt)
        {
            elapsed += dt;
            int loop = length > 0f ? (int)(elapsed / length) : int.MaxValue;
            bool ended = parms.loops >= 0 && loop >= parms.loops;
            float time = elapsed - loop * length;
            if (ended)
            {
                // Past the end, so that rounding leaves no tween short of it.
                loop = parms.loops - 1;
                time = length + 1f;
            }
            if (parms.loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                time = length - time;
            }
            for (int i = 0; i < items.Count; i++)
            {
                items[i].GoTo(time - starts[i]);
            }
            return !ended && !items.TrueForAll(t => t.TargetGone);
        }
    }

    public class HOTween : MonoBehaviour
    {
        private static HOTween driver;
        private static readonly List<ABSTweenComponent> playing = new List<ABSTweenComponent>();

        /// <summary>Tweens target's members as parms says over duration seconds, starting now.</summary>
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tween = new Tweener(target, duration, parms);
            Add(tween);
            return tween;
        }

        internal static void Add(ABSTweenComponent tween)
        {
            if (driver == null)
            {
                driver = new GameObject("HOTween").AddComponent<HOTween>();
            }
            if (!playing.Contains(tween)) playing.Add(tween);
        }

        internal static void Remove(ABSTweenComponent tween)
        {
            playing.Remove(tween);
        }

        private void Update()
        {
            foreach (ABSTweenComponent tween in playing.ToArray())
            {
                bool more;
                try
                {
                    more = tween.Advance(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more) playing.Remove(tween);
            }
        }
    }
}
