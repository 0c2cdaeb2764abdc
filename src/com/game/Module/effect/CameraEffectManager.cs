using com.game.module.map;
using UnityEngine;

namespace com.game.module.effect
{
    /// <summary>
    /// Camera effects. TweenShakeCamera shakes the world's main camera for some seconds: each frame
    /// it stands off its place by up to strength units, less and less to the end, then it is back.
    /// </summary>
    public class CameraEffectManager : MonoBehaviour
    {
        private Vector3 origin;
        private float strength;
        private float time;
        private float endTime;

        public static void TweenShakeCamera(float time, float strength)
        {
            Camera camera = MapControl.Instance.MyCamera.MainCamera;
            CameraEffectManager shake = camera.gameObject.GetComponent<CameraEffectManager>();
            if (shake == null)
            {
                shake = camera.gameObject.AddComponent<CameraEffectManager>();
                shake.origin = camera.transform.localPosition;
            }
            shake.time = time;
            shake.strength = strength;
            shake.endTime = Time.time + time;
            shake.enabled = true;
        }

        private void Update()
        {
            float left = endTime - Time.time;
            if (left <= 0f || time <= 0f)
            {
                transform.localPosition = origin;
                enabled = false;
                return;
            }
            float range = strength * left / time;
            transform.localPosition = origin + new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0f);
        }
    }
}
