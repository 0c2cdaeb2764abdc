using System;
using System.Collections.Generic;

namespace com.game.utils
{
    /// <summary>
    /// Reads the number lists of the config tables, written "[100,10]", or nested "[[1,100],[2,50]]".
    /// Some are extensions of string too.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// The numbers of a list, in order: "[100,10]" gives {100, 10}; "[]", "" and null give none.
        /// </summary>
        public static int[] GetStringToInt(this string str)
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
        public static string[] GetValueListFromString(string str, char separator = ',')
        {
            if (string.IsNullOrEmpty(str))
            {
                return new string[0];
            }
            return str.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>True for null and "".</summary>
        public static bool isEmpty(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>A list without its brackets: "[[1001,2]]" gives "1001,2".</summary>
        public static string GetValueString(string str)
        {
            return str == null ? "" : str.Replace("[", "").Replace("]", "");
        }

        /// <summary>The parts of a list without brackets, between the separators: "[1,2]" with "," gives {"1", "2"}.</summary>
        public static string[] SplitVoString(string str, string separator)
        {
            return GetValueString(str).Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>The inner lists of a list of lists: "[[1001,2],[1002,5]]" gives {"1001,2", "1002,5"}.</summary>
        public static string[] GetValueCost(string str)
        {
            List<string> values = new List<string>();
            if (string.IsNullOrEmpty(str))
            {
                return values.ToArray();
            }
            foreach (string part in str.Trim().TrimStart('[').TrimEnd(']').Split(new string[] { "],[" }, StringSplitOptions.RemoveEmptyEntries))
            {
                values.Add(GetValueString(part));
            }
            return values.ToArray();
        }

        /// <summary>The part of str after the last separator ("Chapter 1·Forest" with '·' gives "Forest"); all of it without one.</summary>
        public static string RightString(this string str, char separator)
        {
            return str.Substring(str.LastIndexOf(separator) + 1);
        }

        /// <summary>
        /// A key followed by key and value pairs, "[90001,[[100001,2],[100002,5]]]": key "90001" and
        /// the pairs (100001, 2), (100002, 5).
        /// </summary>
        public static SingleKeyAndKeyPairArrayData GetSingleKeyAndKeyPairArrayString(this string str)
        {
            SingleKeyAndKeyPairArrayData data = new SingleKeyAndKeyPairArrayData();
            string[] parts = SplitVoString(str, ",");
            data.key = parts.Length > 0 ? parts[0].Trim() : "";
            for (int i = 1; i + 1 < parts.Length; i += 2)
            {
                data.kvList.Add(new KeyValuePair<string, string>(parts[i].Trim(), parts[i + 1].Trim()));
            }
            return data;
        }

        /// <summary>A key with a list of key and value pairs (GetSingleKeyAndKeyPairArrayString).</summary>
        public class SingleKeyAndKeyPairArrayData
        {
            public string key;
            public List<KeyValuePair<string, string>> kvList = new List<KeyValuePair<string, string>>();
        }
    }
}
