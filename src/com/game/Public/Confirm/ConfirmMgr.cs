using com.game.Manager;
using com.game.manager;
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

        /// <summary>The kind of alert with an OK and a cancel option.</summary>
        public const string OK_CANCEL = "OK_CANCEL";

        /// <summary>Offers two options, as ShowSelectOneAlert; type is the alert's kind (OK_CANCEL...).</summary>
        public void ShowCommonAlert(string tips, string type, ClickCallback okCallback, string okText,
            ClickCallback cancelCallback, string cancelText)
        {
            ConfirmView.Instance.Show(tips, okCallback, okText, cancelCallback, cancelText);
        }

        /// <summary>OK runs okCallback; cancel only closes the alert.</summary>
        public void ShowOkCancelAlert(string tips, string type, ClickCallback okCallback)
        {
            ShowCommonAlert(tips, type, okCallback, LanguageManager.GetWord("ConfirmView.Ok"), null,
                LanguageManager.GetWord("ConfirmView.Cancel"));
        }

        /// <summary>One button, okText (OK when empty), that closes the alert and runs okCallback.</summary>
        public void ShowOkAlert(string tips, string type, ClickCallback okCallback, string okText)
        {
            ConfirmView.Instance.Show(tips, okCallback, okText == string.Empty ? LanguageManager.GetWord("ConfirmView.Ok") : okText,
                null, null);
        }
    }
}
