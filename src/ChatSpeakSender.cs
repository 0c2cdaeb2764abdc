/*
 * Links the voice-chat speaker to the chat view and to the game's sound. A recording flag decides
 * whether captured audio is sent, and each serialized chunk is stored on the chat view. Playback
 * mutes game sound until StopPlayCallback turns it back on. Covering playback stops the current
 * clip and resets the old progress tween before tracking the new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoPhoGames.USpeak.Core;
using MoPhoGames.USpeak.Interface;

using com.game.sound;
using com.game.Public.Message;
using com.game.module.test;
using Com.Game.Utils;
using Com.Game.Module.Chat;
using com.game.Public;


public class ChatSpeakSender : MonoBehaviour, ISpeechDataHandler, IUSpeakTalkController
{
    /// <summary>
    /// DoRecording sets this flag, and GetRecording and ShouldSend both return it.
    /// </summary>
    bool recording = false;

    TweenAlpha _lastProgress;

    public void OnInspectorGUI()
    {
    }

    public USpeaker MySpeaker {
        get;
        set;
    }

    public void DoRecording(bool value)
    {
        recording = value;
    }

    public bool GetRecording()
    {
        return recording;
    }

    public bool ShouldSend()
    {
        return recording;
    }

    public void USpeakOnSerializeAudio(byte[] data)
    {
        // Each new chunk overwrites the last one rather than being added to it.
        Singleton<ChatView>.Instance.CurrentSound = data;
    }

    public void PlaySound(byte[] data, bool cover, TweenAlpha progress)
    {
        SoundMgr.Instance.Mute = true;
        // When cover is false, the old tween stays tracked and the new progress tween is not
        // enabled.
        if (cover)
        {
            USpeaker.Get(this).StopPlaying(false);
            if (_lastProgress != null)
            {
                _lastProgress.cachedRect.alpha = 1;
                _lastProgress.enabled = false;
                _lastProgress = null;
            }
            if (progress)
            {
                progress.enabled = true;
            }
            _lastProgress = progress;
        }
        // The callback is set before ReceiveAudio so that the end of the clip turns sound back on
        // and clears the tracked tween.
        USpeaker.Get(this).callback = StopPlayCallback;
        USpeaker.Get(this).ReceiveAudio(data);
    }

    public void StopPlayCallback()
    {
        SoundMgr.Instance.Mute = false;
        if (_lastProgress != null)
        {
            _lastProgress.cachedRect.alpha = 1;
            _lastProgress.enabled = false;
            _lastProgress = null;
        }
    }

    public void USpeakInitializeSettings(int data)
    {
        USpeaker.Get(this).InitializeSettings(data);
    }

    IEnumerator fakeSendPacket(byte[] data)
    {
        // Waits one frame, then plays the data back as received audio.
        yield return 0;
        USpeaker.Get(this).ReceiveAudio(data);
    }

}
