// Stand-in for the Unity engine (UnityEngine.Object): names, Instantiate, Destroy at the frame's end,
// and Unity's rule that a destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        /// <summary>
        /// The ID is the runtime's identity hash, which two live objects can share, whereas Unity
        /// gives each object its own ID.
        /// </summary>
        public int GetInstanceID()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            PlayerLoop.ScheduleDestroy(obj, delay);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (ReferenceEquals(obj, null)) return;
            obj.DestroyNow();
        }

        /// <summary>
        /// The body is empty in this stub, so nothing marks the object, whereas Unity keeps such an
        /// object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
            {
                var map = new Dictionary<Object, Object>();
                GameObject copy = CloneHierarchy(go, null, map);
                copy.name = go.name + "(Clone)";
                RemapReferences(map);
                copy.ActivateTree();
                return copy;
            }
            if (original is Component c)
            {
                GameObject copyGo = (GameObject)Instantiate(c.gameObject);
                return copyGo.GetComponent(c.GetType());
            }
            Object plain = (Object)Activator.CreateInstance(original.GetType());
            CopyFields(original, plain);
            plain.name = original.name + "(Clone)";
            return plain;
        }

        private static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.placeholder = src.placeholder;
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.SetActiveSilently(src.activeSelf);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.CopyLocal(src.transform);
            if (parent != null) dst.transform.AttachSilently(parent);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                CopyFields(c, n);
                dst.AttachSilently(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                CloneHierarchy(child.gameObject, dst.transform, map);
            }
            return dst;
        }

        /// <summary>Copies what Unity serializes: public fields and [SerializeField] fields, never delegates.</summary>
        private static void CopyFields(object src, object dst)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsNotSerialized) continue;
                    if (t.Assembly == typeof(Object).Assembly) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // Reference-type values such as arrays, lists or serializable class instances
                    // are copied as references, so the clone shares them with the original,
                    // whereas Unity's Instantiate gives the clone its own copies of such
                    // serialized data.
                    f.SetValue(dst, f.GetValue(src));
                }
            }
        }

        private static void RemapReferences(Dictionary<Object, Object> map)
        {
            foreach (Object copy in map.Values)
            {
                if (!(copy is Component) || copy is Transform) continue;
                for (Type t = copy.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                {
                    if (t.Assembly == typeof(Object).Assembly) continue;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(copy) is Object o && map.TryGetValue(o, out Object mapped))
                        {
                            f.SetValue(copy, mapped);
                        }
                    }
                }
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject.all)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                T c = go.GetComponentNoGrow<T>();
                if (c != null) return c;
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        public RequireComponent(Type type)
        {
            m_Type0 = type;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menu)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
