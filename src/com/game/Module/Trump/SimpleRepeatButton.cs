/*
 * Turns a press held for half a second into one onRepeatPress call and reports every release
 * through onRelease. Start attaches a Button and routes its press events to OnButtonPress, and
 * Update times the hold. Both callbacks receive this object and the value last passed to SetData.
 */
using UnityEngine;

namespace Com.Game.Module.Trump
{
    class SimpleRepeatButton : MonoBehaviour
    {
        private const float holdTime = 0.5f;
        public delegate void RepeatPressDelegate(GameObject go, object data = null);
        public delegate void ReleaseDelegate(GameObject go, object data = null);
        public RepeatPressDelegate onRepeatPress;
        public ReleaseDelegate onRelease;
        private bool isPress = false;
        private Button button;
        private float  time = 0;
        private object data;
        void Awake()
        {
        }


        void Start()
        {
            button = gameObject.AddMissingComponent<Button>();
            button.onPress = OnButtonPress;
        }

        void OnDestroy()
        {
            if (button != null)
            {
                button.onPress = null;
            }
            data = null;
            onRelease = null;
            onRepeatPress = null;
            button = null;
        }

        void Update()
        {
            if (isPress)
            {
                time += UnityEngine.Time.deltaTime;
                // The check runs once per frame, so the callback fires on the first frame where
                // the summed frame times reach 0.5 seconds.
                if (time >= holdTime)
                {
                    if (onRepeatPress != null)
                    {
                        onRepeatPress(this.gameObject, data);
                    }
                    // Clearing the flag stops a continued hold from firing again until the next
                    // press.
                    isPress = false;
                    time = 0;
                }
            }
        }

        void OnButtonPress(GameObject go, bool state)
        {
            isPress = state;
            time = 0;
            // Release fires onRelease even when the hold callback has already run.
            if (state == false)
            {
                if (onRelease != null)
                {
                    onRelease(this.gameObject, data);
                }
            }
        }
        public void SetData(object obj)
        {
            data = obj;
        }
    }
}
