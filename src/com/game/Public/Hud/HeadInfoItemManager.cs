using UnityEngine;

namespace com.game.Public.Hud
{
    /// <summary>
    /// Floating text over roles (heals, damage, states): shown at a world point, gone after its time.
    /// </summary>
    public class HeadInfoItemManager
    {
        public static readonly HeadInfoItemManager Instance = new HeadInfoItemManager();

        /// <summary>Shows text in color at pos for duration seconds; depth orders overlapping texts.</summary>
        public GameObject ShowHeadInfo(string text, Color color, Vector3 pos, int depth, HeadInfoItemType type, float duration, int fontSize)
        {
            GameObject item = new GameObject("headInfo_" + type);
            item.transform.position = pos;
            UILabel label = item.AddComponent<UILabel>();
            label.text = text;
            label.color = color;
            label.depth = depth;
            label.fontSize = fontSize;
            Object.Destroy(item, duration);
            return item;
        }
    }
}
