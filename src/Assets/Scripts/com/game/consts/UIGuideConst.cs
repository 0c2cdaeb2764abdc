using com.game.module.Mail;
using com.game.module.Mall;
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
        /// Takes the player to the screen of guide guideId: 17 opens the mail, 24 the trials, where an
        /// under-levelled player wins levels, 41 the mall on its top-up tab. The other guides' screens
        /// are not in this build yet, so they are only logged.
        /// </summary>
        public static void openByUIGuideID(int guideId, object param = null)
        {
            if (guideId == 17)
            {
                MailView.Instance.OpenView();
                return;
            }
            if (guideId == 41)
            {
                MallMainView.Instance.OpenView(MallMainView.OpenType.Pay);
                return;
            }
            if (guideId == 24)
            {
                ExperienceView.Instance.OpenView();
                return;
            }
            Debug.Log("UI guide " + guideId);
        }
    }
}
