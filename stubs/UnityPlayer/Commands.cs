// The host example's typed commands (stand-in for a player's touches on the Unity player):
//   click PATH        a tap on that UI object (UICamera.Tap: OnPress(true), OnPress(false), OnClick)
//   type PATH TEXT    sets the UIInput at PATH to TEXT (the rest of the line), firing its onChange
//   wait SECONDS      the host runs frames for that long before the next command
//   dump [PATH]       the active hierarchy under the UI root (or PATH), with each widget's state
//   quit
// PATH is '/'-separated child names under the root object "UIRoot"; a PATH starting with '/' starts
// at the scene roots instead. Lookups never grow placeholder children. Tests may call Execute too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Commands
{
    public const string UI_ROOT = "UIRoot";

    /// <summary>Set by "wait": the host runs frames until Time.unscaledTime reaches it.</summary>
    public static float waitUntil;
    /// <summary>Set by "quit".</summary>
    public static bool quit;

    /// <summary>Runs one command line and returns what it prints (lines end with '\n'; may be "").</summary>
    public static string Execute(string line)
    {
        line = line == null ? "" : line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return "";
        }
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        try
        {
            switch (verb)
            {
                case "click":
                    return Click(rest);
                case "type":
                    return Type(rest);
                case "wait":
                    return Wait(rest);
                case "dump":
                    return Dump(rest);
                case "quit":
                    quit = true;
                    return "";
                default:
                    return "unknown command: " + line + "\n";
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return "error: " + line + ": " + e.Message + "\n";
        }
    }

    private static string Click(string path)
    {
        if (path.Length == 0)
        {
            return "usage: click PATH\n";
        }
        GameObject go = Find(path);
        if (go == null)
        {
            return "no such object: " + path + "\n";
        }
        if (!go.activeInHierarchy)
        {
            return "not active: " + path + "\n";
        }
        UICamera.Tap(go);
        return "clicked " + path + "\n";
    }

    private static string Type(string args)
    {
        int space = args.IndexOf(' ');
        string path = space < 0 ? args : args.Substring(0, space);
        string text = space < 0 ? "" : args.Substring(space + 1);
        if (path.Length == 0)
        {
            return "usage: type PATH TEXT\n";
        }
        GameObject go = Find(path);
        if (go == null)
        {
            return "no such object: " + path + "\n";
        }
        if (!go.activeInHierarchy)
        {
            return "not active: " + path + "\n";
        }
        UIInput[] inputs = go.GetComponents<UIInput>();
        if (inputs.Length == 0)
        {
            return "no input: " + path + "\n";
        }
        inputs[0].value = text;
        return "typed " + path + "\n";
    }

    private static string Wait(string seconds)
    {
        float s;
        if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out s) || s < 0)
        {
            return "usage: wait SECONDS\n";
        }
        waitUntil = Time.unscaledTime + s;
        return "";
    }

    private static string Dump(string path)
    {
        GameObject go = path.Length == 0 ? UiRoot() : Find(path);
        if (go == null)
        {
            return path.Length == 0 ? "no UI root\n" : "no such object: " + path + "\n";
        }
        if (!go.activeInHierarchy)
        {
            return "not active: " + (path.Length == 0 ? UI_ROOT : path) + "\n";
        }
        StringBuilder sb = new StringBuilder();
        DumpTree(go.transform, 0, sb);
        return sb.ToString();
    }

    private static void DumpTree(Transform t, int level, StringBuilder sb)
    {
        if (t == null || !t.gameObject.activeSelf)
        {
            return;
        }
        sb.Append(' ', level * 2).Append(t.name).Append(Describe(t.gameObject)).Append('\n');
        for (int i = 0; i < t.childCount; i++)
        {
            DumpTree(t.GetChild(i), level + 1, sb);
        }
    }

    /// <summary>The visible state of the object's enabled widgets, e.g. ` label="Login" [button]`.</summary>
    public static string Describe(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        string button = null;
        foreach (Component c in go.GetComponents<Component>())
        {
            Behaviour b = c as Behaviour;
            if (b != null && !b.enabled)
            {
                continue;
            }
            if (c is UILabel label)
            {
                sb.Append(" label=").Append(Quote(label.text));
            }
            else if (c is UISprite sprite)
            {
                sb.Append(" sprite=").Append(Quote(sprite.spriteName));
                if (sprite.isGray) sb.Append(" gray");
                if (sprite.color != Color.white) sb.Append(" color=").Append(Hex(sprite.color.r)).Append(Hex(sprite.color.g)).Append(Hex(sprite.color.b));
            }
            else if (c is UITexture texture && texture.mainTexture != null)
            {
                sb.Append(" texture=").Append(Quote(texture.mainTexture.name));
            }
            else if (c is UIToggle toggle)
            {
                sb.Append(" toggle=").Append(toggle.value ? "on" : "off");
            }
            else if (c is UIProgressBar bar)
            {
                sb.Append(" slider=").Append(bar.value.ToString("0.00", CultureInfo.InvariantCulture));
            }
            else if (c is UIInput input)
            {
                sb.Append(" input=").Append(Quote(input.value));
            }
            else if (c is Button btn)
            {
                button = button ?? (btn.isEnabled ? "[button]" : "[button disabled]");
            }
            else if (c is UIButton uiButton)
            {
                button = button ?? (uiButton.isEnabled ? "[button]" : "[button disabled]");
            }
            else if (c is UIWidgetContainer || c is UIEventListener)
            {
                button = button ?? "[button]";
            }
            else if (c is ActionMgr action)
            {
                sb.Append(" action=").Append(Quote(action.CurClipName));
            }
        }
        if (button != null)
        {
            sb.Append(' ').Append(button);
        }
        if (go.transform.parent == null && go != UiRoot())
        {
            Vector3 p = go.transform.position;
            sb.Append(string.Format(CultureInfo.InvariantCulture, " pos=({0:0.00}, {1:0.00}, {2:0.00})", p.x, p.y, p.z));
        }
        return sb.ToString();
    }

    /// <summary>A colour channel (0 to 1) as two hex digits.</summary>
    private static string Hex(float channel)
    {
        return ((int)Math.Round(channel * 255)).ToString("x2");
    }

    private static string Quote(string s)
    {
        s = s ?? "";
        return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "") + "\"";
    }

    /// <summary>The root object named "UIRoot" (the game's view manager makes it), or null.</summary>
    public static GameObject UiRoot()
    {
        GameObject found = null;
        foreach (GameObject go in PlayerLoop.Roots())
        {
            if (go.name == UI_ROOT)
            {
                if (go.activeSelf) return go;
                found = found ?? go;
            }
        }
        return found;
    }

    /// <summary>
    /// The object at PATH: child names under the UI root, or under the scene roots when PATH starts
    /// with '/'. Where names repeat, an active child is preferred. Nothing is grown.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return path.StartsWith("/") ? null : UiRoot();
        }
        Transform t;
        int first;
        if (path.StartsWith("/"))
        {
            t = Pick(PlayerLoop.Roots().ConvertAll(go => go.transform), parts[0]);
            first = 1;
        }
        else
        {
            GameObject root = UiRoot();
            t = root == null ? null : root.transform;
            first = 0;
        }
        for (int i = first; i < parts.Length && t != null; i++)
        {
            List<Transform> children = new List<Transform>();
            for (int c = 0; c < t.childCount; c++)
            {
                children.Add(t.GetChild(c));
            }
            t = Pick(children, parts[i]);
        }
        return t == null ? null : t.gameObject;
    }

    private static Transform Pick(List<Transform> candidates, string name)
    {
        Transform found = null;
        foreach (Transform t in candidates)
        {
            if (t == null || t.name != name)
            {
                continue;
            }
            if (t.gameObject.activeSelf)
            {
                return t;
            }
            found = found ?? t;
        }
        return found;
    }
}
