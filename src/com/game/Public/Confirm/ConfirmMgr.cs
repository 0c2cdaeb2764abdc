using com.game.Manager;
using com.game.module.test;

namespace com.game.Public.Confirm
{
    /// <summary>
    /// Puts questions to the player in the alert window (ConfirmView).
    /// </summary>
    public class ConfirmMgr : Singleton<ConfirmMgr>
    {
        /// <summary>
        /// Offers two options, each a button with its text: picking one closes the alert and runs
        /// that option's callback (either may be null). type is the alert's kind, here always
        /// "SELECT_ONE": two options and no other way out.
        /// </summary>
        public void ShowSelectOneAlert(string tips, string type, ClickCallback okCallback, string okText,
            ClickCallback cancelCallback, string cancelText)
        {
            ConfirmView.Instance.Show(tips, okCallback, okText, cancelCallback, cancelText);
        }
    }
}
