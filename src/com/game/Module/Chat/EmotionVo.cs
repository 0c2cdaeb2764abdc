using UnityEngine;

namespace Com.Game.Module.Chat
{
    /// <summary>
    /// An emoticon drawn over a chat line: where it goes in the line's label and its sprite.
    /// </summary>
    public class EmotionVo
    {
        public Vector3 loacalPos;
        public string emoName;

        public EmotionVo(Vector3 pos, string name)
        {
            loacalPos = pos;
            emoName = name;
        }
    }
}
