using UnityEngine;

namespace com.game.module.hud
{
    /// <summary>
    /// The labels that float over roles (names, messages, health), each on a point of its role.
    /// </summary>
    public class HudView
    {
        public enum Type
        {
            Player,
            Pet,
            Monster
        }

        public static readonly HudView Instance = new HudView();

        /// <summary>A label with text on the point follow, in font size size.</summary>
        public GameObject AddItem(string text, Transform follow, Type type, int size)
        {
            GameObject item = new GameObject("hud_" + type);
            item.transform.SetParent(follow, false);
            UILabel label = item.AddComponent<UILabel>();
            label.text = text;
            label.fontSize = size;
            return item;
        }

        /// <summary>A holder for the floating numbers over the role at follow.</summary>
        public GameObject AddHeadInfo(Transform follow)
        {
            GameObject container = new GameObject("headInfo");
            container.transform.SetParent(follow, false);
            return container;
        }
    }
}
