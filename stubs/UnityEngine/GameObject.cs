// Stand-in for the Unity engine (UnityEngine.GameObject): components, activation with the
// Awake/OnEnable/OnDisable calls that go with it, and the placeholder rule for assets that have no
// art here: a placeholder grows the component that is asked of it on first lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool selfActive = true;

        /// <summary>True for a blank stand-in of an asset: it grows the children and components asked of it.</summary>
        public bool placeholder;
        /// <summary>An asset (a loaded prefab) is never in the scene itself; its clones are.</summary>
        internal bool asset;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            transform = new Transform();
            transform.Bind(this);
            components.Add(transform);
            all.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                Transform t = transform;
                for (; t.parent != null; t = t.parent)
                {
                    if (!t.gameObject.selfActive) return false;
                }
                return t.gameObject.selfActive && !t.gameObject.asset;
            }
        }

        /// <summary>Unity's old name for the object's own flag: reads activeSelf, sets through SetActive.</summary>
        public bool active
        {
            get { return selfActive; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool before = activeInHierarchy;
            selfActive = value;
            bool after = activeInHierarchy;
            if (!before && after) ActivateTree();
            else if (before && !after) DeactivateTree();
        }

        internal void SetActiveSilently(bool value)
        {
            selfActive = value;
        }

        internal void ActivateTree()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.Activate();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.selfActive) child.gameObject.ActivateTree();
            }
        }

        internal void DeactivateTree()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.Deactivate();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.selfActive) child.gameObject.DeactivateTree();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponentNoGrow<Component>(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type);
            AttachSilently(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
            return c;
        }

        internal void AttachSilently(Component c)
        {
            c.Bind(this);
            components.Add(c);
            if (c is MonoBehaviour mb) PlayerLoop.Register(mb);
        }

        internal void Detach(Component c)
        {
            components.Remove(c);
        }

        private Component GetComponentNoGrow<T>(Type type) where T : Component
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        internal T GetComponentNoGrow<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public T GetComponent<T>()
        {
            T found = GetComponentNoGrow<T>();
            // When no live component matches and placeholder is set, this stub adds a new
            // component of a concrete Component type T and returns it (the Type overload below
            // does the same), whereas Unity's GetComponent returns null and never adds one.
            if (found == null && placeholder && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
            {
                found = (T)(object)AddComponent(typeof(T));
            }
            return found;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            if (placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }

        public Component GetComponent(string typeName)
        {
            foreach (Component c in components)
            {
                if (c.GetType().Name == typeName && !c.destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }

        /// <summary>
        /// This stub also returns components from inactive objects up the parent chain, whereas
        /// Unity's GetComponentInParent without includeInactive only finds components on active
        /// objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponentNoGrow<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>
        /// If no component has a method of that name, this stub does nothing, whereas Unity's
        /// SendMessage by default logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb) PlayerLoop.CallByName(mb, methodName, value);
            }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        /// <summary>Finds an active object by name, or by a path from a root ("UIRoot/Camera").</summary>
        public static GameObject Find(string name)
        {
            string first = name.Split('/')[0];
            string rest = name.Length > first.Length ? name.Substring(first.Length + 1) : null;
            foreach (GameObject go in all.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (rest == null && go.name == name) return go;
                if (rest != null && go.transform.parent == null && go.name == first)
                {
                    Transform t = go.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in all)
            {
                if (!go.destroyed && go.activeInHierarchy && go.tag == tag) return go;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) DeactivateTree();
            DestroyTree();
            transform.AttachSilently(null);
        }

        private void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.CallDestroy();
                c.destroyed = true;
            }
            destroyed = true;
            all.Remove(this);
        }
    }
}
