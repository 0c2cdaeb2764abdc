using System;
using System.Collections.Generic;
using com.game.manager;
using UnityEngine;

namespace com.game.module.test
{
    /// <summary>
    /// Holds the UI root with one child per ViewLayer, knows which views are open, and gives the open
    /// views their Update each frame.
    /// </summary>
    public static class ViewManager
    {
        public const string ROOT_NAME = "UIRoot";

        private static GameObject root;
        private static readonly List<IView> openViews = new List<IView>();

        public static GameObject Root
        {
            get
            {
                if (root == null)
                {
                    root = new GameObject(ROOT_NAME);
                    root.AddComponent<UIRoot>();
                    foreach (ViewLayer layer in System.Enum.GetValues(typeof(ViewLayer)))
                    {
                        new GameObject(layer.ToString()).transform.SetParent(root.transform, false);
                    }
                }
                return root;
            }
        }

        public static Transform GetLayer(ViewLayer layer)
        {
            return Root.transform.Find(layer.ToString());
        }

        public static void Opened(IView view)
        {
            if (!openViews.Contains(view) && !unregistered.Contains(view))
            {
                openViews.Add(view);
            }
        }

        public static void Closed(IView view)
        {
            openViews.Remove(view);
        }

        public static void Update()
        {
            foreach (IView view in openViews.ToArray())
            {
                if (view.IsOpened)
                {
                    view.Update();
                }
            }
        }

        /// <summary>Closes the open windows; the main UI under BaseLayer and NoneLayer stays.</summary>
        public static void CloseAllView()
        {
            foreach (IView view in openViews.ToArray())
            {
                if (view.layerType > ViewLayer.NoneLayer)
                {
                    view.CloseView();
                }
            }
        }

        /// <summary>Loads the view asset at url and hands loaded a copy of it under layer.</summary>
        public static void LoadView(string url, ViewLayer layer, Action<GameObject> loaded)
        {
            AssetManager.Instance.LoadAsset<GameObject>(url, delegate(GameObject prefab)
            {
                GameObject view = (GameObject)UnityEngine.Object.Instantiate(prefab);
                view.name = prefab.name;
                view.transform.SetParent(GetLayer(layer), false);
                view.transform.localPosition = Vector3.zero;
                view.transform.localScale = Vector3.one;
                loaded(view);
            });
        }

        private static readonly List<IView> unregistered = new List<IView>();

        /// <summary>
        /// Takes a view off the manager's books for good: a panel that another view holds opens and
        /// closes with it, and gets neither Update nor CloseAllView as a window of its own.
        /// </summary>
        public static void UnRegister(IView view)
        {
            openViews.Remove(view);
            if (!unregistered.Contains(view))
            {
                unregistered.Add(view);
            }
        }
    }
}
