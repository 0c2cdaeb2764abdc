using UnityEngine;

namespace com.game.module.map
{
    /// <summary>
    /// The cameras of the world: MainCamera looks at the map, UiCamera at the UI. Zoom is the main
    /// camera's zoom (1: the map's own view, below 1: closer); ZoomCamera moves it to a new zoom over
    /// some seconds, and the main camera's view follows it.
    /// </summary>
    public class MapCamera : MonoBehaviour
    {
        public Camera MainCamera;
        public Camera UiCamera;
        public float Zoom = 1f;

        private float baseFieldOfView;
        private float fromZoom = 1f;
        private float toZoom = 1f;
        private float zoomTime;
        private float zoomPassed;

        /// <summary>Makes the world's cameras: an object MapCamera with the children MainCamera and UiCamera.</summary>
        public static MapCamera Create()
        {
            GameObject go = new GameObject("MapCamera");
            MapCamera mapCamera = go.AddComponent<MapCamera>();
            GameObject main = new GameObject("MainCamera");
            main.transform.SetParent(go.transform, false);
            mapCamera.MainCamera = main.AddComponent<Camera>();
            mapCamera.baseFieldOfView = mapCamera.MainCamera.fieldOfView;
            GameObject ui = new GameObject("UiCamera");
            ui.transform.SetParent(go.transform, false);
            mapCamera.UiCamera = ui.AddComponent<Camera>();
            return mapCamera;
        }

        /// <summary>Moves the zoom to zoom over time seconds (at once when time is 0).</summary>
        public void ZoomCamera(float zoom, float time)
        {
            fromZoom = Zoom;
            toZoom = zoom;
            zoomTime = time;
            zoomPassed = 0f;
            if (time <= 0f)
            {
                SetZoom(zoom);
            }
        }

        private void SetZoom(float zoom)
        {
            Zoom = zoom;
            MainCamera.fieldOfView = baseFieldOfView * zoom;
        }

        private void Update()
        {
            if (Zoom == toZoom || zoomTime <= 0f)
            {
                return;
            }
            zoomPassed += Time.deltaTime;
            SetZoom(Mathf.Lerp(fromZoom, toZoom, zoomPassed / zoomTime));
        }
    }
}
