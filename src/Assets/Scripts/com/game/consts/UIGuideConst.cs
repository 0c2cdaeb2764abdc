using UnityEngine;

namespace Assets.Scripts.com.game.consts
{
    /// <summary>
    /// The UI guides: numbered ways to the screen a job needs (17 the mail, 24 the help for an
    /// under-levelled quest, 41 the recharge).
    /// </summary>
    public class UIGuideConst
    {
        /// <summary>
        /// Takes the player to the screen of guide guideId. None of those screens is in this build
        /// yet, so the guide is only logged.
        /// </summary>
        public static void openByUIGuideID(int guideId, object param = null)
        {
            Debug.Log("UI guide " + guideId);
        }
    }
}
