// Stand-in for the NGUI library: NGUITools, the helpers the game calls, some of them as extension
// methods (go.FindChild(path), go.FindInChild<T>(path), go.AddMissingComponent<T>(),
// go.RemoveComponent<T>(), widget.SetActive(state)...). A path is '/'-separated names under the root;
// "" or null is the root. RealTime: NGUI's clock that ignores the time scale.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    /// <summary>The child at path under root (on a placeholder it grows), or null.</summary>
    public static GameObject FindChild(this GameObject root, string path)
    {
        if (root == null)
        {
            return null;
        }
        if (string.IsNullOrEmpty(path))
        {
            return root;
        }
        Transform t = root.transform.Find(path);
        return t == null ? null : t.gameObject;
    }

    public static GameObject FindChild(this Component root, string path)
    {
        return root == null ? null : FindChild(root.gameObject, path);
    }

    /// <summary>The T on the child at path under root, or null.</summary>
    public static T FindInChild<T>(this GameObject root, string path) where T : Component
    {
        GameObject go = FindChild(root, path);
        return go == null ? null : go.GetComponent<T>();
    }

    public static T FindInChild<T>(this Component root, string path) where T : Component
    {
        return root == null ? null : FindInChild<T>(root.gameObject, path);
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>Shows or hides the object the component is on.</summary>
    public static void SetActive(this Component component, bool state)
    {
        if (component != null)
        {
            component.gameObject.SetActive(state);
        }
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    public static void RemoveComponent<T>(this GameObject go) where T : Component
    {
        if (go == null)
        {
            return;
        }
        foreach (T comp in go.GetComponents<T>())
        {
            Object.Destroy(comp);
        }
    }

    /// <summary>A new empty child of parent, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(go, parent);
        return go;
    }

    /// <summary>A copy of prefab (keeping its name) as a child of parent, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        Attach(go, parent);
        return go;
    }

    private static void Attach(GameObject go, GameObject parent)
    {
        if (parent == null)
        {
            return;
        }
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>Puts the object and everything under it on the layer.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>The direct children, active or not.</summary>
    public static List<GameObject> GetChildren(GameObject go)
    {
        List<GameObject> children = new List<GameObject>();
        if (go != null)
        {
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                children.Add(t.GetChild(i).gameObject);
            }
        }
        return children;
    }

    /// <summary>How many direct children are active themselves.</summary>
    public static int GetActiveChildrenCount(GameObject go)
    {
        int count = 0;
        foreach (GameObject child in GetChildren(go))
        {
            if (child.activeSelf) count++;
        }
        return count;
    }

    /// <summary>The topmost object above go (go itself when it has no parent).</summary>
    public static GameObject GetRoot(GameObject go)
    {
        return go == null ? null : go.transform.root.gameObject;
    }

    /// <summary>A button that is not enabled ignores touches.</summary>
    public static void SetButtonEnabled(Button button, bool enabled)
    {
        if (button != null)
        {
            button.isEnabled = enabled;
        }
    }

    public static void SetSpriteGray(UISprite sprite, bool gray)
    {
        if (sprite != null)
        {
            sprite.isGray = gray;
        }
    }

    /// <summary>
    /// The label of a button or input: the first UILabel on or under it; on a placeholder
    /// (art missing) the child "Label", grown if need be.
    /// </summary>
    internal static UILabel FindLabel(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        if (go.placeholder)
        {
            UILabel[] own = go.GetComponents<UILabel>();
            return own.Length > 0 ? own[0] : FindInChild<UILabel>(go, "Label");
        }
        UILabel label = go.GetComponentInChildren<UILabel>(true);
        return label;
    }
}

/// <summary>Time as NGUI reads it, not slowed by Time.timeScale.</summary>
public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
