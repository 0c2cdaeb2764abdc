using System.Collections.Generic;
using com.game.manager;
using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.Chat
{
    /// <summary>
    /// The chat lines the server passed on: the last MAX_LINES for the chat window, the last
    /// MAIN_VIEW_LINES for the main screen's ticker; each new line tells the views by
    /// UPDATE_MAIN_CHAT_CONTENT. A line's row shows its channel, its sender as a role link
    /// (ChatConstant) and its words: the pet a line shows as a pet link, a voice line as such with
    /// its voice icon (the row's "sound", whose alpha tween plays while the line plays).
    /// </summary>
    public class ChatMode : BaseMode<ChatMode>
    {
        public const byte CHAT_WORLD = 1;
        public const byte CHAT_PRIVATE = 2;
        public const int MAX_LINES = 50;
        public const int MAIN_VIEW_LINES = 6;

        public readonly int UPDATE_MAIN_CHAT_CONTENT = 1;

        public List<ChatVo> recMsgList = new List<ChatVo>();
        public List<ChatVo> mainViewRecMsgList = new List<ChatVo>();

        private readonly Dictionary<GameObject, ChatVo> itemLines = new Dictionary<GameObject, ChatVo>();
        private int soundCount;

        public void AddChat(ChatVo vo)
        {
            if (vo.sound != null)
            {
                vo.soundKey = (++soundCount).ToString();
            }
            Add(recMsgList, vo, MAX_LINES);
            Add(mainViewRecMsgList, vo, MAIN_VIEW_LINES);
            DataUpdate(UPDATE_MAIN_CHAT_CONTENT);
        }

        private static void Add(List<ChatVo> list, ChatVo vo, int max)
        {
            list.Add(vo);
            if (list.Count > max)
            {
                list.RemoveAt(0);
            }
        }

        /// <summary>Shows line vo in the row go (its child "content"), which then stands for that line.</summary>
        public void setChatItem(GameObject go, ChatVo vo)
        {
            UILabel content = NGUITools.FindInChild<UILabel>(go, "content");
            content.text = LineText(vo);
            itemLines[content.gameObject] = vo;
            NGUITools.FindChild(go, "sound").SetActive(vo.sound != null);
        }

        private static string LineText(ChatVo vo)
        {
            string role = "[url=" + ChatConstant.LINK_TAG_ROLE + "]" + vo.senderName + "[/url]";
            string words = vo.content;
            if (vo.sound != null)
            {
                words = LanguageManager.GetWord("ChatMode_100");
            }
            else if (vo.trumpId != 0)
            {
                words = string.Format(LanguageManager.GetWord("ChatMode_200"), "[url=" + ChatConstant.LINK_TAG_TRUMP + "]" + vo.content + "[/url]");
            }
            return LanguageManager.GetWord("ChatMode_" + vo.chatType).Replace(ChatConstant.roleTag, role) + words;
        }

        /// <summary>The sound of the voice line of that key.</summary>
        public byte[] GetSound(string key)
        {
            return recMsgList.Find(line => line.soundKey == key).sound;
        }

        /// <summary>The line a row's "content" shows, or null.</summary>
        public ChatVo GetChatItem(GameObject content)
        {
            ChatVo vo;
            itemLines.TryGetValue(content, out vo);
            return vo;
        }

        /// <summary>
        /// The emoticons a line may hold, written "/" and their three-digit key ("/001"), with the
        /// name of their sprite in the chat atlas.
        /// </summary>
        public readonly Dictionary<string, string> emoDic = new Dictionary<string, string>();

        public ChatMode()
        {
            for (int i = 1; i <= EMOTION_COUNT; i++)
            {
                emoDic[i.ToString("000")] = "bq" + i.ToString("000");
            }
        }

        public const int EMOTION_COUNT = 30;

        /// <summary>The newest line of the main screen's ticker as it shows, or "" before any.</summary>
        public string GetChatContent()
        {
            return mainViewRecMsgList.Count == 0 ? "" : LineText(mainViewRecMsgList[mainViewRecMsgList.Count - 1]);
        }
    }
}
