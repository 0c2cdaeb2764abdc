using com.game.Manager;
using com.game.module.main;
using Com.Game.Module.Waiting;
using UnityEngine;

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
                // A waiting view keeps the waiting overlay up until its asset is in.
                bool overlay = waiting && !WaitingView.Instance.IsOpened;
                if (overlay)
                {
                    WaitingView.Instance.OpenView();
                }
                ViewManager.LoadView(url, layerType, delegate(GameObject view)
                {
                    gameObject = view;
                    if (overlay)
                    {
                        WaitingView.Instance.CloseView();
                    }
                });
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
                if (isShowTween)
                {
                    viewObject.transform.localScale = Vector3.one * 0.5f;
                    TweenScale.Begin(viewObject, 0.2f, Vector3.one);
                }
            }
            if (IsShowMoney)
            {
                MoneyView.Instance.OpenView(viewObject);
            }
            HandleAfterOpenView();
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
            if (IsShowMoney)
            {
                MoneyView.Instance.CloseView();
            }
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

        /// <summary>The id of the game function the view shows (the open-level and rules id), 0 for none.</summary>
        public virtual int panelID
        {
            get { return 0; }
        }

        public virtual ViewType viewType
        {
            get { return ViewType.NormalView; }
        }

        /// <summary>True for a view that covers the whole screen.</summary>
        public virtual bool IsFullUI
        {
            get { return false; }
        }

        /// <summary>When true, the waiting overlay shows while the view's asset loads.</summary>
        public virtual bool waiting
        {
            get { return false; }
        }

        /// <summary>True for a view that shows the player's money beside it: the money bar (MoneyView) opens and closes with it.</summary>
        public virtual bool IsShowMoney
        {
            get { return false; }
        }

        /// <summary>When true, the view grows into place when it opens.</summary>
        public virtual bool isShowTween
        {
            get { return false; }
        }

        /// <summary>The button a running guide points at in this view.</summary>
        public Button guideButton;

        /// <summary>Set by a guide: the view calls it once, when its content is next filled.</summary>
        public ClickCallback updateCallback;

        /// <summary>The handler a view registers on its modes' dataUpdated.</summary>
        public virtual void DataUpdated(object sender, int code)
        {
        }

        /// <summary>Called when the client has logged in again after a lost connection.</summary>
        public virtual void OnReConnect()
        {
        }

        /// <summary>
        /// Closes the view and lets its object go (destroyed when the view loaded it; a sub-panel's
        /// belongs to the view that holds it), so that the next open builds it anew.
        /// </summary>
        public virtual void Clear()
        {
            CloseView();
            if (viewObject != null)
            {
                if (url != null)
                {
                    Object.Destroy(viewObject);
                }
                gameObject = null;
                Destroy();
            }
        }

        protected Object Instantiate(Object original)
        {
            return Object.Instantiate(original);
        }

        protected void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }

        protected TC FindInChild<TC>(GameObject root, string path) where TC : Component
        {
            return NGUITools.FindInChild<TC>(root, path);
        }

        /// <summary>The tween a panel plays as it shows.</summary>
        protected TweenPlay showTween;
    }
}
