using System.Collections.Generic;
using com.game.manager;
using UnityEngine;

namespace com.game.sound
{
    /// <summary>
    /// Plays the game's sounds: a UI sound by its id, once or looped, each on an AudioSource of its
    /// own under one object. While Mute is set every sound plays silent.
    /// </summary>
    public class SoundMgr
    {
        private const string UI_AUDIO_PATH = "Sound/UI/";

        public static readonly SoundMgr Instance = new SoundMgr();

        private readonly Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();
        private GameObject root;
        private bool mute;

        public bool Mute
        {
            get { return mute; }
            set
            {
                mute = value;
                foreach (AudioSource source in sources.Values)
                {
                    if (source != null)
                    {
                        source.mute = value;
                    }
                }
            }
        }

        /// <summary>Plays UI sound id after delay seconds; a looped one plays until Stop(id, true).</summary>
        public void PlayUIAudio(string id, float delay = 0f, bool loop = false)
        {
            AudioSource source = GetSource(id, loop);
            if (delay > 0f)
            {
                source.PlayDelayed(delay);
            }
            else
            {
                source.Play();
            }
        }

        /// <summary>Stops UI sound id, the looped one when loop.</summary>
        public void Stop(string id, bool loop = false)
        {
            AudioSource source;
            if (sources.TryGetValue(Key(id, loop), out source) && source != null)
            {
                source.Stop();
            }
        }

        private static string Key(string id, bool loop)
        {
            return loop ? id + "_loop" : id;
        }

        private AudioSource GetSource(string id, bool loop)
        {
            string key = Key(id, loop);
            AudioSource source;
            if (sources.TryGetValue(key, out source) && source != null)
            {
                return source;
            }
            if (root == null)
            {
                root = new GameObject("SoundMgr");
                Object.DontDestroyOnLoad(root);
            }
            GameObject go = new GameObject("sound_" + key);
            go.transform.SetParent(root.transform, false);
            source = go.AddComponent<AudioSource>();
            source.loop = loop;
            source.mute = mute;
            AssetManager.Instance.LoadAsset<AudioClip>(UI_AUDIO_PATH + id + ".assetbundle", delegate(AudioClip clip)
            {
                source.clip = clip;
            });
            sources[key] = source;
            return source;
        }
    }
}
