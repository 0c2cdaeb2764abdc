/*
 * Carries a voice clip key, its progress tween and a cover flag that is on by default.
 */
namespace Com.Game.Module.Chat
{
    public class ChatSoundGetVo
    {
        public string key;
        public TweenAlpha progress;
        public bool playCover = true;
    }

    
}
