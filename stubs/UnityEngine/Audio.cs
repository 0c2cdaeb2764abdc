// Stand-in for the Unity engine's audio: an AudioSource plays its AudioClip (nothing is heard). A
// play lasts the clip's length (a missing clip: no time), then stops unless it loops; PlayDelayed
// starts it later. The frame loop moves its time on (it is a behaviour here, for that).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        private float startAt = -1f;

        /// <summary>Seconds played of the clip.</summary>
        public float time { get; private set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            startAt = Time.time + delay;
            time = 0f;
            isPlaying = delay <= 0f;
        }

        public void Stop()
        {
            startAt = -1f;
            isPlaying = false;
            time = 0f;
        }

        private void Update()
        {
            if (startAt < 0f) return;
            if (!isPlaying)
            {
                isPlaying = Time.time + 1e-4f >= startAt;
                return;
            }
            time += Time.deltaTime;
            float length = clip == null ? 0f : clip.length;
            if (time < length) return;
            if (loop && length > 0f) time %= length;
            else Stop();
        }
    }
}
