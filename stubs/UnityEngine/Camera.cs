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

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3((position.x - pixelWidth / 2f) / PixelsPerUnit + p.x, (position.y - pixelHeight / 2f) / PixelsPerUnit + p.y, position.z + p.z);
        }
    }
}
