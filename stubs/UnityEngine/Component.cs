// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour. The frame loop
// (PlayerLoop) calls Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy by reflection.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject owner;

        internal void Bind(GameObject go)
        {
            owner = go;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        public override string name
        {
            get { return owner == null ? base.name : owner.name; }
            set { if (owner == null) base.name = value; else owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        /// <summary>The object's legacy Animation component.</summary>
        public Animation animation
        {
            get { return owner.GetComponent<Animation>(); }
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public bool CompareTag(string value)
        {
            return owner.CompareTag(value);
        }

        public void SendMessage(string methodName, object value = null)
        {
            owner.SendMessage(methodName, value);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is MonoBehaviour mb)
            {
                mb.Deactivate();
                mb.CallDestroy();
            }
            destroyed = true;
            owner?.Detach(this);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb)
                {
                    if (value) mb.Activate();
                    else mb.Deactivate();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && gameObject != null && gameObject.activeInHierarchy && !destroyed; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;

        /// <summary>Awake once the object is first active, then OnEnable when enabled.</summary>
        internal void Activate()
        {
            if (destroyed || gameObject == null || !gameObject.activeInHierarchy) return;
            if (!awoken)
            {
                awoken = true;
                PlayerLoop.CallByName(this, "Awake", null);
            }
            if (enabled && !onEnableCalled && !destroyed)
            {
                onEnableCalled = true;
                PlayerLoop.CallByName(this, "OnEnable", null);
            }
        }

        internal void Deactivate()
        {
            if (!onEnableCalled) return;
            onEnableCalled = false;
            if (!gameObject.activeInHierarchy) PlayerLoop.StopCoroutinesOf(this);
            PlayerLoop.CallByName(this, "OnDisable", null);
        }

        internal void CallDestroy()
        {
            PlayerLoop.CancelInvokes(this, null);
            PlayerLoop.StopCoroutinesOf(this);
            if (awoken) PlayerLoop.CallByName(this, "OnDestroy", null);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            PlayerLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvokes(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return PlayerLoop.IsInvoking(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = PlayerLoop.CallByName(this, methodName, null) as IEnumerator;
            return routine == null ? null : PlayerLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            PlayerLoop.StopCoroutine(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.StopCoroutine(this, routine);
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutine(this, methodName);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutinesOf(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
