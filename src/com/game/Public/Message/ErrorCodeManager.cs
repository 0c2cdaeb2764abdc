using com.game.manager;

namespace com.game.Public.Message
{
    /// <summary>
    /// Tells the player why the server refused a request: the words of its error code (the word
    /// ErrorCode_{code}), or, for a code without words, that the error is unknown, with its number.
    /// </summary>
    public class ErrorCodeManager
    {
        public static void ShowError(uint code)
        {
            string key = "ErrorCode_" + code;
            string words = LanguageManager.GetWord(key);
            if (words == key)
            {
                words = string.Format(LanguageManager.GetWord("ErrorCodeManager_100"), code);
            }
            MessageManager.ShowError(words);
        }
    }
}
