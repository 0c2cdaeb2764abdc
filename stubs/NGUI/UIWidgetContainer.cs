// Stand-in for the NGUI library: the widgets that answer touches. A touch reaches an object as the
// messages OnPress(true), OnPress(false), OnClick (see UICamera.Tap). UIWidgetContainer carries the
// game's own delegates (onClick, onPress, onDrag); Button is the game's own button built on it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void GuideDelegate();

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    protected virtual void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }
}

/// <summary>
/// The game's button: a label, a background, and a highlight that shows while it is pressed
/// (unless buttonType is none). A button that is not isEnabled ignores touches.
/// </summary>
public class Button : UIWidgetContainer
{
    public enum ButtonType
    {
        none,
        Default
    }

    public ButtonType buttonType = ButtonType.Default;
    public UISprite background;
    public UISprite highLight;
    [SerializeField] private UILabel mLabel;
    [SerializeField] private bool mIsEnabled = true;
    private bool mHighLightWasActive;

    /// <summary>The button's text: its first label, the child "Label" on a placeholder.</summary>
    public UILabel label
    {
        get
        {
            if (mLabel == null)
            {
                mLabel = NGUITools.FindLabel(gameObject);
            }
            return mLabel;
        }
        set { mLabel = value; }
    }

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set { mIsEnabled = value; }
    }

    protected override void OnClick()
    {
        if (mIsEnabled)
        {
            base.OnClick();
        }
    }

    protected override void OnPress(bool isPressed)
    {
        if (!mIsEnabled)
        {
            return;
        }
        if (buttonType != ButtonType.none && highLight != null)
        {
            // The highlight shows while pressed, then goes back to how it was.
            if (isPressed)
            {
                mHighLightWasActive = highLight.gameObject.activeSelf;
                highLight.gameObject.SetActive(true);
            }
            else
            {
                highLight.gameObject.SetActive(mHighLightWasActive);
            }
        }
        base.OnPress(isPressed);
    }

    protected override void OnDrag(Vector2 delta)
    {
        if (mIsEnabled)
        {
            base.OnDrag(delta);
        }
    }
}

/// <summary>NGUI's button: runs its onClick list when clicked while isEnabled.</summary>
public class UIButton : MonoBehaviour
{
    public static UIButton current;

    [SerializeField] private bool mIsEnabled = true;
    [NonSerialized] public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set { mIsEnabled = value; }
    }

    private void OnClick()
    {
        if (!mIsEnabled || current != null)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}

/// <summary>Touch delegates put on any object: UIEventListener.Get(go).onClick = ...</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public object parameter;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    private void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    private void OnDoubleClick()
    {
        if (onDoubleClick != null) onDoubleClick(gameObject);
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }

    private void OnDrag(Vector2 delta)
    {
        if (onDrag != null) onDrag(gameObject, delta);
    }

    public static UIEventListener Get(GameObject go)
    {
        return NGUITools.AddMissingComponent<UIEventListener>(go);
    }
}

/// <summary>
/// A check box or tab. Its value is startsActive until Start, which then sets it (firing the
/// handlers). Toggles of the same non-zero group are exclusive: turning one on turns the others
/// off, and one cannot be turned off directly unless optionCanBeNone. Every change fires
/// onStateChange (the game's own delegate) and onChange, with UIToggle.current set to the toggle.
/// A click flips it.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    public delegate void StateChangeDelegate(bool state);

    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();
    public StateChangeDelegate onStateChange;

    [SerializeField] private bool mIsActive;
    private bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else if (group == 0 || value || optionCanBeNone)
            {
                Set(value);
            }
        }
    }

    private void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    private void Start()
    {
        if (mStarted)
        {
            return;
        }
        // The toggle comes up in its startsActive state, and says so to its handlers.
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    protected override void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
        base.OnClick();
    }

    private void Set(bool state)
    {
        if (!mStarted)
        {
            startsActive = state;
            return;
        }
        if (mIsActive == state)
        {
            return;
        }
        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != null && other != this && other.group == group && other.mIsActive)
                {
                    other.Set(false);
                }
            }
        }
        mIsActive = state;
        if (activeSprite != null)
        {
            activeSprite.alpha = state ? 1f : 0f;
        }
        UIToggle before = current;
        current = this;
        try
        {
            if (onStateChange != null)
            {
                onStateChange(state);
            }
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = before;
        }
    }
}

/// <summary>
/// A text field. Setting value (typing) shows it on the label and fires onChange with
/// UIInput.current set; the label shows defaultText while nothing has been typed.
/// </summary>
public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public int characterLimit = 0;
    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();
    [NonSerialized] public List<EventDelegate> onSubmit = new List<EventDelegate>();
    [SerializeField] private string mValue = "";
    [SerializeField] private string mDefaultText = "";
    [SerializeField] private UILabel mLabel;

    public UILabel label
    {
        get
        {
            if (mLabel == null)
            {
                mLabel = NGUITools.FindLabel(gameObject);
            }
            return mLabel;
        }
        set { mLabel = value; }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            string text = value ?? "";
            if (characterLimit > 0 && text.Length > characterLimit)
            {
                text = text.Substring(0, characterLimit);
            }
            if (text == mValue)
            {
                return;
            }
            mValue = text;
            if (label != null)
            {
                label.text = mValue;
            }
            UIInput before = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = before;
            }
        }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value ?? "";
            if (string.IsNullOrEmpty(mValue) && label != null)
            {
                label.text = mDefaultText;
            }
        }
    }

    /// <summary>What pressing Enter does: runs onSubmit with UIInput.current set.</summary>
    public void Submit()
    {
        UIInput before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onSubmit);
        }
        finally
        {
            current = before;
        }
    }
}

/// <summary>A bar from 0 to 1: setting value clamps it and fires onChange with current set.</summary>
public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    [SerializeField] protected float mValue = 1f;
    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue)
            {
                return;
            }
            mValue = v;
            UIProgressBar before = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = before;
            }
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
    [SerializeField] private float mSize = 1f;

    public float barSize
    {
        get { return mSize; }
        set { mSize = Mathf.Clamp01(value); }
    }
}
