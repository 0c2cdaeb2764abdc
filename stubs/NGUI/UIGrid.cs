// Stand-in for the NGUI library: layout and scrolling (UIGrid, UITable, UIPanel, UIScrollView,
// UIDragScrollView, UICenterOnChild), the UI root, and UICamera, which turns a touch into the
// messages a widget gets.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out its children in cells: Reposition sets each one's localPosition, row by row
/// (Horizontal) or column by column (Vertical), maxPerLine to a line (0: one line). Inactive
/// children leave no gap when hideInactive; sorted orders them by name. It repositions once at
/// Start, and on the frame after repositionNow is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;
    public OnReposition onReposition;

    private void Start()
    {
        Reposition();
    }

    private void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public List<Transform> GetChildList()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t != null && (!hideInactive || t.gameObject.activeSelf))
            {
                children.Add(t);
            }
        }
        if (sorted)
        {
            children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        return children;
    }

    public void Reposition()
    {
        int x = 0;
        int y = 0;
        foreach (Transform t in GetChildList())
        {
            Vector3 pos = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z)
                : new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
            t.localPosition = pos;
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                y++;
            }
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}

/// <summary>
/// Lays out its children in rows of `columns` (0: all in one row), each cell as big as the child's
/// widget, with padding around it.
/// </summary>
public class UITable : MonoBehaviour
{
    public delegate void OnReposition();

    public int columns = 0;
    public Vector2 padding = Vector2.zero;
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;
    public OnReposition onReposition;

    private void Start()
    {
        Reposition();
    }

    private void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t != null && (!hideInactive || t.gameObject.activeSelf)) children.Add(t);
        }
        if (sorted)
        {
            children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        float x = 0f;
        float y = 0f;
        float rowHeight = 0f;
        int column = 0;
        foreach (Transform t in children)
        {
            UIWidget w = t.GetComponentInChildren<UIWidget>();
            float width = w == null ? 0f : w.width;
            float height = w == null ? 0f : w.height;
            t.localPosition = new Vector3(x + padding.x, -(y + padding.y), t.localPosition.z);
            x += width + padding.x * 2f;
            rowHeight = Math.Max(rowHeight, height + padding.y * 2f);
            if (columns > 0 && ++column >= columns)
            {
                column = 0;
                x = 0f;
                y += rowHeight;
                rowHeight = 0f;
            }
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}

/// <summary>
/// A panel: alpha and depth for the widgets under it, and a clip region (clipRange: center x, y,
/// width, height) moved by clipOffset.
/// </summary>
public class UIPanel : UIRect
{
    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth = 0;
    [SerializeField] private Vector2 mClipOffset = Vector2.zero;
    [SerializeField] private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector4 clipRange
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    /// <summary>The clip region's corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            float cx = mClipRange.x + mClipOffset.x;
            float cy = mClipRange.y + mClipOffset.y;
            float hw = mClipRange.z * 0.5f;
            float hh = mClipRange.w * 0.5f;
            return new Vector3[]
            {
                transform.TransformPoint(new Vector3(cx - hw, cy - hh, 0f)),
                transform.TransformPoint(new Vector3(cx - hw, cy + hh, 0f)),
                transform.TransformPoint(new Vector3(cx + hw, cy + hh, 0f)),
                transform.TransformPoint(new Vector3(cx + hw, cy - hh, 0f))
            };
        }
    }
}

/// <summary>
/// A scrolled panel. Nothing is dragged here; ResetPosition puts the panel back where it was at
/// first (position and clip offset).
/// </summary>
public class UIScrollView : MonoBehaviour
{
    private bool mRecorded;
    private Vector3 mStartPosition;
    private Vector2 mStartClipOffset;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    private void Awake()
    {
        Record();
    }

    private void Record()
    {
        if (mRecorded)
        {
            return;
        }
        mRecorded = true;
        mStartPosition = transform.localPosition;
        UIPanel p = panel;
        mStartClipOffset = p == null ? Vector2.zero : p.clipOffset;
    }

    public void ResetPosition()
    {
        Record();
        transform.localPosition = mStartPosition;
        UIPanel p = panel;
        if (p != null)
        {
            p.clipOffset = mStartClipOffset;
        }
    }

    /// <summary>Stops the spring that eases the panel back into bounds; there is none here.</summary>
    public void DisableSpring()
    {
    }
}

/// <summary>Passes drags on a widget to its scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

/// <summary>
/// Centers a scroll view on one of its children. CenterOn records the child at once; the end of the
/// move (onCenterFinish, then onFinished) comes on the next frame.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void Callback();

    public Callback onCenterFinish;
    public Callback onFinished;
    private GameObject mCenteredObject;
    private bool mMoving;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void CenterOn(Transform target)
    {
        mCenteredObject = target == null ? null : target.gameObject;
        mMoving = mCenteredObject != null;
    }

    private void Update()
    {
        if (!mMoving)
        {
            return;
        }
        mMoving = false;
        if (onCenterFinish != null)
        {
            onCenterFinish();
        }
        if (onFinished != null)
        {
            onFinished();
        }
    }
}

/// <summary>The root of the UI (the game's ViewManager puts it on the "UIRoot" object).</summary>
public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualHeight = 720;

    private void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}

/// <summary>
/// The UI camera: it turns a touch into messages. A tap first runs (and clears) the game's one-shot
/// UIGlobalClickHandler with the touched object, then sends OnPress(true), OnPress(false) and
/// OnClick to that object.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static UIWidgetContainer.VoidDelegate UIGlobalClickHandler;
    /// <summary>The object being touched, while its messages are sent.</summary>
    public static GameObject currentTouch;

    public static void Tap(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        UIWidgetContainer.VoidDelegate handler = UIGlobalClickHandler;
        UIGlobalClickHandler = null;
        if (handler != null)
        {
            try
            {
                handler(target);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        currentTouch = target;
        try
        {
            target.SendMessage("OnPress", true);
            target.SendMessage("OnPress", false);
            target.SendMessage("OnClick");
        }
        finally
        {
            currentTouch = null;
        }
    }
}
