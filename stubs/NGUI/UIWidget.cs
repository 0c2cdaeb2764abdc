// Stand-in for the NGUI library: the drawn widgets (UIRect, UIWidget, UIBasicSprite, UISprite,
// UILabel, UITexture), the atlas a sprite names and NGUIText's size estimate. Nothing is drawn here;
// each widget keeps its visible state (text, sprite name, color, size) in serialized fields, so a
// clone keeps it too.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>Anything with an alpha that tweens and panels act on.</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = Mathf.Clamp01(value); }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = Math.Max(2, value); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Math.Max(2, value); }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>Sizes the widget to its art; there is no art here, so it keeps its size.</summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced
    }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] private bool mGray;

    public Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    /// <summary>Drawn in grey (NGUITools.SetSpriteGray).</summary>
    public bool isGray
    {
        get { return mGray; }
        set { mGray = value; }
    }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] private Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight
    }

    public enum Effect
    {
        None,
        Shadow,
        Outline
    }

    [SerializeField] private string mText = "";
    [SerializeField] private int mFontSize = 16;
    [SerializeField] private FontStyle mFontStyle = FontStyle.Normal;
    [SerializeField] private Font mTrueTypeFont;
    [SerializeField] private Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] private Effect mEffectStyle = Effect.None;
    [SerializeField] private int mSpacingY;

    /// <summary>The text, NGUI color markup ([ff0000]...[-]) included; null is kept as "".</summary>
    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }

    public FontStyle fontStyle
    {
        get { return mFontStyle; }
        set { mFontStyle = value; }
    }

    public Font trueTypeFont
    {
        get { return mTrueTypeFont; }
        set { mTrueTypeFont = value; }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { mOverflow = value; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set { mSpacingY = value; }
    }
}

/// <summary>One sprite of an atlas.</summary>
public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}

/// <summary>A sprite atlas: the game's AtlasManager hands these out by name.</summary>
public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    /// <summary>
    /// The named sprite. An atlas that lists no sprites stands for art that is missing here, so it
    /// answers every name.
    /// </summary>
    public UISpriteData GetSprite(string spriteName)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            return null;
        }
        foreach (UISpriteData sprite in spriteList)
        {
            if (sprite != null && sprite.name == spriteName)
            {
                return sprite;
            }
        }
        return spriteList.Count == 0 ? new UISpriteData { name = spriteName } : null;
    }
}

/// <summary>
/// Text measuring without a font: a glyph is fontSize wide (half that for ASCII), a line fontSize
/// high; color and style markup is not counted.
/// </summary>
public static class NGUIText
{
    public static int fontSize = 16;
    public static float spacingX = 0f;
    public static float spacingY = 0f;

    private static readonly Regex markup = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bius]|/?sub|/?sup|/?c|url=[^\]]*|/url)\]");

    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector2.zero;
        }
        float widest = 0f;
        float line = 0f;
        int lines = 1;
        foreach (char c in markup.Replace(text, ""))
        {
            if (c == '\n')
            {
                widest = Math.Max(widest, line);
                line = 0f;
                lines++;
                continue;
            }
            line += (c < 128 ? fontSize * 0.5f : fontSize) + spacingX;
        }
        widest = Math.Max(widest, line);
        return new Vector2(widest, lines * fontSize + (lines - 1) * spacingY);
    }
}
