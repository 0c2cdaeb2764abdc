using com.game;
using com.game.module.test;
using com.game.vo;

namespace Com.Game.Module.Copy
{
    /// <summary>
    /// The end of a won dungeon: the player's win animation, then the award. When the win comes
    /// while the player cannot play it yet (it wears a pet's body), bWaitPlayWinAnim stays true until
    /// PlayWinAnim is called.
    /// </summary>
    public class AwardControl : BaseControl<AwardControl>
    {
        public const string WIN_ANIM = "win";

        public bool bWaitPlayWinAnim;

        /// <summary>The dungeon is won: plays the win animation now, or waits while the player wears a pet's body.</summary>
        public void CopyWin()
        {
            if (AppMap.Instance.me != null && AppMap.Instance.me.ChangedBody)
            {
                bWaitPlayWinAnim = true;
                return;
            }
            PlayWinAnim();
        }

        /// <summary>Plays the player's win animation.</summary>
        public void PlayWinAnim()
        {
            bWaitPlayWinAnim = false;
            if (AppMap.Instance.me != null && AppMap.Instance.me.Controller != null && AppMap.Instance.me.Controller.ACTControler != null)
            {
                AppMap.Instance.me.Controller.ACTControler.SetImmediately(WIN_ANIM);
            }
        }
    }
}
