using UnityEngine;
using com.game.manager;

namespace com.game.module.test
{
    /// <summary>
    /// A screen or panel. A view with a url loads that asset and opens it under its layer of the UI
    /// root; a sub-panel is handed its gameObject by the view that holds it. Init runs once per
    /// gameObject, before the first open.
    /// </summary>
    public class BaseView<T> : Singleton<T>, IView where T : new()
    {
        private GameObject viewObject;
        private bool inited;

        public virtual string url
        {
            get { return null; }
        }

        public virtual ViewLayer layerType
        {
            get { return ViewLayer.MiddleLayer; }
        }

        /// <summary>When true, closing destroys the view's object; otherwise it is hidden and kept.</summary>
        public virtual bool isDestroy
        {
            get { return false; }
        }

        public bool IsOpened { get; private set; }

        public GameObject gameObject
        {
            get { return viewObject; }
            set
            {
                viewObject = value;
                inited = false;
            }
        }

        public Transform transform
        {
            get { return viewObject == null ? null : viewObject.transform; }
        }

        public virtual void OpenView()
        {
            if (viewObject == null && url != null)
            {
                AssetManager.Instance.LoadAsset<GameObject>(url, Instantiate);
            }
            if (viewObject == null)
            {
                return;
            }
            if (!inited)
            {
                inited = true;
                Init();
            }
            viewObject.SetActive(true);
            if (!IsOpened)
            {
                IsOpened = true;
                ViewManager.Opened(this);
                RegisterUpdateHandler();
            }
            HandleAfterOpenView();
        }

        private void Instantiate(GameObject prefab)
        {
            GameObject view = (GameObject)Object.Instantiate(prefab);
            view.name = prefab.name;
            view.transform.SetParent(ViewManager.GetLayer(layerType), false);
            view.transform.localPosition = Vector3.zero;
            view.transform.localScale = Vector3.one;
            gameObject = view;
        }

        public virtual void CloseView()
        {
            if (!IsOpened)
            {
                return;
            }
            HandleBeforeCloseView();
            CancelUpdateHandler();
            IsOpened = false;
            ViewManager.Closed(this);
            if (viewObject == null)
            {
                return;
            }
            if (isDestroy && url != null)
            {
                Object.Destroy(viewObject);
                gameObject = null;
                Destroy();
            }
            else
            {
                viewObject.SetActive(false);
            }
        }

        protected virtual void Init()
        {
        }

        protected virtual void HandleAfterOpenView()
        {
        }

        protected virtual void HandleBeforeCloseView()
        {
        }

        public virtual void RegisterUpdateHandler()
        {
        }

        public virtual void CancelUpdateHandler()
        {
        }

        /// <summary>Called every frame while the view is open.</summary>
        public virtual void Update()
        {
        }

        /// <summary>Called after a closed view's object is destroyed.</summary>
        public virtual void Destroy()
        {
        }

        protected GameObject FindChild(string path)
        {
            return NGUITools.FindChild(viewObject, path);
        }

        protected TC FindInChild<TC>(string path = null) where TC : Component
        {
            return NGUITools.FindInChild<TC>(viewObject, path);
        }
    }
}
