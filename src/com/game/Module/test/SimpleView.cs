using UnityEngine;

namespace com.game.module.test
{
    /// <summary>
    /// A small view on one GameObject, made with new: a list row or item built on an object its
    /// owner hands it (buildView(go)), or an overlay of its own asset (buildView() loads url under
    /// layerType). Init runs once the object is there.
    /// </summary>
    public class SimpleView
    {
        public GameObject gameObject { get; private set; }

        public Transform transform
        {
            get { return gameObject == null ? null : gameObject.transform; }
        }

        public virtual string url
        {
            get { return null; }
        }

        public virtual ViewLayer layerType
        {
            get { return ViewLayer.MiddleLayer; }
        }

        public void buildView()
        {
            ViewManager.LoadView(url, layerType, buildView);
        }

        public void buildView(GameObject go)
        {
            gameObject = go;
            Init();
        }

        protected virtual void Init()
        {
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>Destroys the view's object.</summary>
        public virtual void Clear()
        {
            if (gameObject != null)
            {
                Object.Destroy(gameObject);
                gameObject = null;
            }
        }

        protected GameObject FindChild(string path)
        {
            return NGUITools.FindChild(gameObject, path);
        }

        protected T FindInChild<T>(string path = null) where T : Component
        {
            return NGUITools.FindInChild<T>(gameObject, path);
        }
    }
}
