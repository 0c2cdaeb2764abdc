using com.game.module.test;
using UnityEngine;

namespace com.game.Public.Message
{
    /// <summary>
    /// Short notices to the player: one line over every view (a label under the UI root's
    /// TopLayer) that stays a while, then fades out. A new notice replaces the one on show.
    /// </summary>
    public class MessageManager
    {
        private const float SHOW_TIME = 2f;
        private const float FADE_TIME = 0.5f;

        private static UILabel label;

        public static void Show(string msg)
        {
            ShowMessage(msg, Color.white);
        }

        public static void ShowError(string msg)
        {
            ShowMessage(msg, Color.red);
        }

        private static void ShowMessage(string msg, Color color)
        {
            if (label == null)
            {
                GameObject go = new GameObject("Message");
                go.transform.SetParent(ViewManager.GetLayer(ViewLayer.TopLayer), false);
                label = go.AddComponent<UILabel>();
                TweenAlpha fade = go.AddComponent<TweenAlpha>();
                fade.enabled = false;
                fade.onFinished.Add(new EventDelegate(delegate()
                {
                    label.gameObject.SetActive(false);
                }));
            }
            label.text = msg;
            label.color = color;
            label.gameObject.SetActive(true);
            TweenAlpha tween = TweenAlpha.Begin(label.gameObject, FADE_TIME, 0f);
            tween.delay = SHOW_TIME;
        }
    }
}
