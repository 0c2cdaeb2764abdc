// Stand-in for the Unity engine: a camera. Nothing is drawn; it only maps points between the world
// and the screen, as an orthographic camera looking along +z from its position (rotation ignored).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public int pixelWidth = 1280;
        public int pixelHeight = 720;

        private float PixelsPerUnit
        {
            get { return pixelHeight / (2f * orthographicSize); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x * PixelsPerUnit + pixelWidth / 2f, d.y * PixelsPerUnit + pixelHeight / 2f, d.z);
        }

        /// <summary>The point on the screen as fractions of its size: (0, 0) bottom left, (1, 1) top right.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = WorldToScreenPoint(position);
            return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3((position.x - pixelWidth / 2f) / PixelsPerUnit + p.x, (position.y - pixelHeight / 2f) / PixelsPerUnit + p.y, position.z + p.z);
        }
    }
}
