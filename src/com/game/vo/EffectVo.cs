/*
 * Plain data holder describing one visual effect: identity, asset url, delay, position, direction,
 * rotation, speed, offset and an optional target object, with no logic.
 */
using UnityEngine;


namespace com.game.vo
{
    public class EffectVo
    {
        public string id;
        public string name;
        public string url;
        public float waitTime;
        public bool isChangeDir;
        public Vector3 position;
        public int direction;
        public Vector3 eulerAngles = Vector3.zero;
        public float speed;
        public Vector3 posOffset = Vector3.zero;
        public GameObject target;
    }
}
