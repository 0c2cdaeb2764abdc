// Stand-in for the Unity engine's legacy animation: clips with their events, played by name. Each
// frame the playing clip's time advances, the events it passes are sent as messages to the object,
// and a clip that is not looped stops at its end. A model with no art has no clips. An Animator (the
// newer animation component) is only found on a model; it plays nothing here.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode = WrapMode.Loop;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time;
        public float speed = 1f;
        public bool enabled;

        public float length
        {
            get { return clip.length; }
        }
    }

    public class Animation : MonoBehaviour, IEnumerable
    {
        private readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationCullingType cullingType;

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public bool isPlaying
        {
            get { return states.Exists(s => s.enabled); }
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { name = newName, clip = clip });
        }

        /// <summary>Plays the clip of that name from its start, stopping the others; false when there is none.</summary>
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null)
            {
                return false;
            }
            Stop();
            state.enabled = true;
            state.time = 0;
            return true;
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        public void Stop()
        {
            foreach (AnimationState state in states)
            {
                state.enabled = false;
            }
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null)
            {
                state.enabled = false;
            }
        }

        private void Update()
        {
            foreach (AnimationState state in states.ToArray())
            {
                if (!state.enabled)
                {
                    continue;
                }
                float before = state.time;
                state.time += Time.deltaTime * state.speed;
                foreach (AnimationEvent evt in state.clip.events.ToArray())
                {
                    if (evt.time >= before && evt.time < state.time)
                    {
                        gameObject.SendMessage(evt.functionName, evt.stringParameter ?? (object)evt.intParameter);
                    }
                }
                if (state.time >= state.clip.length)
                {
                    if (state.clip.wrapMode == WrapMode.Once)
                    {
                        state.enabled = false;
                    }
                    else
                    {
                        state.time = state.clip.length > 0 ? state.time % state.clip.length : 0;
                    }
                }
            }
        }
    }

    public class Animator : Behaviour
    {
    }
}
