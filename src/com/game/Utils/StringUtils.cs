using System;
using System.Collections.Generic;

namespace com.game.utils
{
    /// <summary>
    /// Reads the number lists of the config tables, written "[100,10]", or nested "[[1,100],[2,50]]".
    /// </summary>
    public class StringUtils
    {
        /// <summary>
        /// The numbers of a list, in order: "[100,10]" gives {100, 10}; "[]", "" and null give none.
        /// </summary>
        public static int[] GetStringToInt(string str)
        {
            List<int> values = new List<int>();
            if (string.IsNullOrEmpty(str))
            {
                return values.ToArray();
            }
            string[] parts = str.Replace("[", "").Replace("]", "").Split(',');
            foreach (string part in parts)
            {
                string s = part.Trim();
                if (s.Length > 0)
                {
                    values.Add(int.Parse(s));
                }
            }
            return values.ToArray();
        }

        /// <summary>
        /// The numbers of a list of lists, flattened in order: "[[1,100],[2,50]]" gives
        /// {1, 100, 2, 50}.
        /// </summary>
        public static int[] GetArrayStringToInt(string str)
        {
            return GetStringToInt(str);
        }

        /// <summary>
        /// The parts of str between the separators, the empty ones left out: "20001,20002" with ','
        /// gives {"20001", "20002"}; "" and null give none.
        /// </summary>
        public static string[] GetValueListFromString(string str, char separator)
        {
            if (string.IsNullOrEmpty(str))
            {
                return new string[0];
            }
            return str.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
