using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace com.game.manager
{
    /// <summary>
    /// The words the UI shows, by key, read from Data/Language.xml.
    /// </summary>
    public class LanguageManager
    {
        public const string FILE = "Data/Language.xml";

        private static Dictionary<string, string> words;

        /// <summary>The word for key; an unknown key gives the key itself.</summary>
        public static string GetWord(string key)
        {
            if (words == null)
            {
                Load();
            }
            string word;
            return words.TryGetValue(key, out word) ? word : key;
        }

        private static void Load()
        {
            words = new Dictionary<string, string>();
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(AppContext.BaseDirectory, FILE));
            foreach (XmlElement word in doc.DocumentElement.GetElementsByTagName("word"))
            {
                words[word.GetAttribute("key")] = word.InnerText;
            }
        }

        /// <summary>The word for key with args put in its {0}, {1}... places.</summary>
        public static string GetWord(string key, params object[] args)
        {
            return string.Format(GetWord(key), args);
        }
    }
}
