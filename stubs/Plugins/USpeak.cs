// Stand-in for the USpeak voice chat plugin (MoPhoGames.USpeak): the USpeaker component records from
// the microphone while the talk controller beside it says to send, hands each recorded chunk to the
// speech data handler beside it, and plays the audio it receives. There is no microphone here: a
// recording records nothing and says so in the log. Received audio plays silently for its length
// (1000 bytes a second, a speech codec's 8 kbit/s), then runs callback.
using System;
using MoPhoGames.USpeak.Interface;
using UnityEngine;

namespace MoPhoGames.USpeak.Interface
{
    /// <summary>Takes the recorded audio (to send it) and the codec settings of received audio.</summary>
    public interface ISpeechDataHandler
    {
        void USpeakOnSerializeAudio(byte[] data);
        void USpeakInitializeSettings(int data);
    }

    /// <summary>Says when to record.</summary>
    public interface IUSpeakTalkController
    {
        void OnInspectorGUI();
        bool ShouldSend();
    }
}

namespace MoPhoGames.USpeak.Core
{
    public class USpeaker : MonoBehaviour
    {
        /// <summary>Run when received audio has finished playing.</summary>
        public Action callback;

        private bool recording;
        private float playEnd = -1;

        /// <summary>The speaker on the object of source (a component beside it).</summary>
        public static USpeaker Get(UnityEngine.Object source)
        {
            Component component = source as Component;
            return component == null ? null : component.GetComponent<USpeaker>();
        }

        private void Update()
        {
            IUSpeakTalkController talk = GetComponent<IUSpeakTalkController>();
            bool send = talk != null && talk.ShouldSend();
            if (send && !recording)
            {
                Debug.LogWarning("USpeak: no microphone here, nothing is recorded");
            }
            recording = send;
            if (playEnd >= 0 && Time.time >= playEnd)
            {
                playEnd = -1;
                if (callback != null)
                {
                    callback();
                }
            }
        }

        public void ReceiveAudio(byte[] data)
        {
            playEnd = Time.time + data.Length / 1000f;
        }

        /// <summary>Stops the audio playing; runCallback says whether callback runs as at its end.</summary>
        public void StopPlaying(bool runCallback)
        {
            bool playing = playEnd >= 0;
            playEnd = -1;
            if (playing && runCallback && callback != null)
            {
                callback();
            }
        }

        /// <summary>The codec settings of the audio to receive: there is no codec here.</summary>
        public void InitializeSettings(int data)
        {
        }
    }
}
