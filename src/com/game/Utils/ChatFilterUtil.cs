/*
 * Flags chat text as advertising by counting how many of its kept characters appear in a sample
 * string from the language table. Short text, and text of up to twelve characters with no CJK
 * character from the sample, is passed at once. Other text first loses every character outside an
 * accepted set of CJK, ASCII letters and digits, some numbered and full-width forms and brackets.
 * The hit count is then checked against a ratio and an absolute limit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.game.utils
{
    public class ChatFilterUtil
    {
        private static string wordsHistory;
        private static List<int> wordsLenVec;
        /// <summary>
        /// The initializer calls init while the type initializes, which sets the history fields
        /// before any method runs.
        /// </summary>
        private static int i = init() ;
        private static int SAMPLE_LEN = 10;
        private static int MIN_WORD_LEN_1 = 3;
        private static int MIN_WORD_LEN_2 = 12;
        private static int MIN_REPEAT_LEN_1 = 5;
        private static float MAX_SIMILARITY = 0.75f;


        /// <summary>
        /// Both samples are read from LanguageManager once, when the type initializes.
        /// </summary>
        private static String ADVERTISEMENT_SAMPLE = com.game.manager.LanguageManager.GetWord("ChatFilterUtil_100");
        private static String NAME_ADVERTISEMENT_SAMPLE = com.game.manager.LanguageManager.GetWord("ChatFilterUtil_200");
        private static int MAX_CHAT_LIMIT_TIMES = 345600;
        
        public ChatFilterUtil()
        {
        }
        
        private static int init() 
        {
            wordsHistory = string.Empty;
            wordsLenVec = new List<int>();
            return 0;
        }
        
        public static Boolean isAdvertisement(String words) 
        {
            // Fewer than 3 characters is never advertising.
            if (words.Length < MIN_WORD_LEN_1) 
            {
                return false;
            }

            // For 3 to 12 characters, going on needs at least one CJK character that also appears
            // in the sample.
            if (words.Length >= MIN_WORD_LEN_1 && words.Length <= MIN_WORD_LEN_2 && !isContainChineseAdvertisementWords(words))
            {
                return false;
            }
            
            int hitTimes = 0;
            String tempWords = filterUnNormalWords(words);
            for (int i = 0; i < tempWords.Length; i++)
            {
                if (ADVERTISEMENT_SAMPLE.IndexOf(tempWords[i]) != -1)
                {
                    hitTimes++;
                }
            }
            // If filtering removed everything the result is false, which also avoids dividing by
            // zero.
            if (tempWords.Length == 0)
                return false;
            // Example: 8 hits among 10 kept characters is 0.8, above 0.75, so true, while 7 hits
            // is 0.7 and false. With 15 or more hits the result is true at any ratio, such as 15
            // of 40.
            if ((float)hitTimes / tempWords.Length > MAX_SIMILARITY ||  hitTimes >= 15)
                return true;
            return false;
        }

        /// <summary>
        /// 敏感词里有效汉字是否存在
        /// </summary>
        /// <param name="words"></param>
        /// <returns></returns>
        private static bool isContainChineseAdvertisementWords(String words)
        {
            for(int i = 0; i < words.Length;i++)
            {
                if (isChinese(words[i]))
                {
                    if (ADVERTISEMENT_SAMPLE.IndexOf(words[i]) != -1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        private static String updateHistory(String words) 
        {
            return string.Empty;
        }
        
        /// <summary>
        /// 检查字符是否属于被发送消息的字符集
        /// </summary>
        /// <param name="charCode"></param>
        /// <returns></returns>
        private static Boolean isNormalWord(char charCode)
        {
            //汉字
            if (charCode >= 0x4e00 && charCode <= 0x9fbb)
            {
                return true;
            }
            
            //字母
            if ((charCode >= 65 && charCode <= 90) || (charCode >= 97 && charCode <= 122))
            {
                return true;
            }
            //数字
            if ((charCode >= 48 && charCode <= 57))
            {
                return true;
            }
            //圈数字
            if ((charCode >= 9352 && charCode <= 9360))
            {
                return true;
            }
            //全角数字
            if ((charCode >= 0xFF10 && charCode <= 0xFF19))
            {
                return true;
            }
            //全角字母Q、Y及括号
            if (charCode == 0xFF39 || charCode == 0xFF59 || charCode == 0xFF31 || charCode == 0xFF51 || 
                charCode == 0x3010 || charCode == 0x3011 || charCode == '[' || charCode == ']')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查字符是否属于汉字范围
        /// </summary>
        public static Boolean isChinese(char charCode)
        {
            //汉字
            if (charCode >= 0x4e00 && charCode <= 0x9fbb)
            {
                return true;
            }
            return false;
        }

        private static string filterUnNormalWords(String words)
        {

            String str = string.Empty;
            int i = 0;
            for (i = 0; i < words.Length; i++)
            {
                if (isNormalWord(words[i]))
                {
                    str += words[i];
                }
            }
            return str;
        }


        /// <summary>
        /// 检测是否含有汉字
        /// </summary>
        public static bool containChinese(String words)
        {
            int i = 0;
            for (i = 0; i < words.Length; i ++) 
            {
                // Same range as isChinese, checked inline.
                if ((words[i] >= 0x4e00 && words[i] <= 0x9fbb))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
