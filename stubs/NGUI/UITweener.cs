// Stand-in for the NGUI library: tweens. An enabled tween moves its value from `from` to `to` over
// `duration` seconds of frames (after `delay`), eased by `method`; a Once tween then disables itself
// and runs onFinished (the game calls the list OnEnd). TweenSlider (a slider's value) and TweenPlay
// (plays the tweens under it as one) are the game's own additions to the tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    [NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool mStarted;
    private float mStartTime;
    private float mFactor;
    private float mDirection = 1f;

    /// <summary>The game's name for onFinished.</summary>
    public List<EventDelegate> OnEnd
    {
        get { return onFinished; }
    }

    /// <summary>How far along the tween is, 0 (from) to 1 (to).</summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set
        {
            mFactor = Mathf.Clamp01(value);
            Sample(mFactor, false);
        }
    }

    protected virtual void Update()
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time + 1e-4f < mStartTime)
        {
            return;
        }
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor += step * mDirection;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= (float)Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = -mDirection;
            }
        }
        if (style == Style.Once && (mFactor >= 1f || mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener before = current;
            current = this;
            try
            {
                EventDelegate.Execute(onFinished);
            }
            finally
            {
                current = before;
            }
            return;
        }
        Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished);
    }

    private float Ease(float t)
    {
        switch (method)
        {
            case Method.EaseIn:
                return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - t));
            case Method.EaseOut:
                return Mathf.Sin(0.5f * Mathf.PI * t);
            case Method.EaseInOut:
                return t - Mathf.Sin(2f * Mathf.PI * t) / (2f * Mathf.PI);
            case Method.BounceIn:
                return 1f - Bounce(1f - t);
            case Method.BounceOut:
                return Bounce(t);
            default:
                return t;
        }
    }

    private static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    /// <summary>Applies the eased factor (0: from, 1: to) to the tweened value.</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Back to the start of the way it plays (from, or to when reversed); the delay starts over.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Starts a Once tween of T on the object (adding it if missing) from its current value.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = NGUITools.AddMissingComponent<T>(go);
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.delay = 0f;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    /// <summary>A Begin with no duration lands at once.</summary>
    protected void FinishIfInstant()
    {
        if (duration <= 0f)
        {
            Sample(1f, true);
            enabled = false;
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        comp.FinishIfInstant();
        return comp;
    }
}

/// <summary>Tweens the alpha of the widget or panel on its object (one is added if there is none).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    private UIRect mRect;

    public UIRect cachedRect
    {
        get
        {
            if (mRect == null)
            {
                mRect = gameObject.GetComponent<UIRect>() ?? gameObject.GetComponentInChildren<UIRect>();
                if (mRect == null)
                {
                    mRect = gameObject.AddComponent<UIWidget>();
                }
            }
            return mRect;
        }
    }

    public float value
    {
        get { return cachedRect.alpha; }
        set { cachedRect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.FinishIfInstant();
        return comp;
    }
}

/// <summary>Tweens the color of the widget on its object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        get
        {
            UIWidget w = gameObject.GetComponent<UIWidget>();
            return w == null ? Color.white : w.color;
        }
        set
        {
            UIWidget w = gameObject.GetComponent<UIWidget>();
            if (w != null) w.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        comp.FinishIfInstant();
        return comp;
    }
}

/// <summary>The game's tween of a slider's (or progress bar's) value.</summary>
public class TweenSlider : UITweener
{
    public float from = 0f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIProgressBar bar = gameObject.GetComponent<UIProgressBar>();
            return bar == null ? 0f : bar.value;
        }
        set
        {
            UIProgressBar bar = gameObject.GetComponent<UIProgressBar>();
            if (bar != null) bar.value = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenSlider Begin(GameObject go, float duration, float value)
    {
        TweenSlider comp = Begin<TweenSlider>(go, duration);
        comp.from = comp.value;
        comp.to = value;
        comp.FinishIfInstant();
        return comp;
    }
}

/// <summary>
/// The game's player of the tweens on its object and under it: PlayForward/PlayReverse rewinds and
/// plays them all; OnEnd runs once they have all finished.
/// </summary>
public class TweenPlay : MonoBehaviour
{
    [NonSerialized] public List<EventDelegate> OnEnd = new List<EventDelegate>();
    private UITweener[] mTweens;
    private bool mPlaying;

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        mTweens = gameObject.GetComponentsInChildren<UITweener>(true);
        foreach (UITweener tween in mTweens)
        {
            tween.Play(forward);
            tween.ResetToBeginning();
        }
        mPlaying = true;
    }

    private void Update()
    {
        if (!mPlaying)
        {
            return;
        }
        foreach (UITweener tween in mTweens)
        {
            if (tween != null && tween.enabled && tween.gameObject.activeInHierarchy)
            {
                return;
            }
        }
        mPlaying = false;
        EventDelegate.Execute(OnEnd);
    }
}

/// <summary>Plays the tweens of a target (its own object by default) when clicked.</summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool includeChildren = false;
    public bool playForward = true;

    private void OnClick()
    {
        Play(playForward);
    }

    public void Play(bool forward)
    {
        GameObject target = tweenTarget == null ? gameObject : tweenTarget;
        UITweener[] tweens = includeChildren ? target.GetComponentsInChildren<UITweener>(true) : target.GetComponents<UITweener>();
        foreach (UITweener tween in tweens)
        {
            tween.Play(forward);
            tween.ResetToBeginning();
        }
    }
}
