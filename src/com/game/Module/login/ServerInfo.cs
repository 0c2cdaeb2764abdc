/*
 * Holds one server's entry, parsed from an XML node's attributes, and turns its numeric State into
 * display text, an NGUI color format string and an icon name. State is compared against the six
 * static codes. SelectServerView passes GetStateColor's result to string.Format as the format and
 * shows ServerStateStr and GetIconName directly.
 */
using System.Security.Cryptography;
using UnityEngine;
using com.game.manager;

namespace com.game.module.login
{
    public class ServerInfo
    {
        /// <summary>
        /// These codes are what State is matched against in ServerStateStr, GetStateColor and
        /// GetIconName.
        /// </summary>
        public static int SERVER_STATE_NEW = 1; //新区
        public static int SERVER_STATE_REC = 2;//推荐区
        public static int SERVER_STATE_BUSY = 3;//火爆只能查看
        public static int SERVER_STATE_CLOSE = 4; //维护不可操作
        public static int SERVER_STATE_NORMAL = 5; //流畅
        public static int SERVER_STATE_PREPARE_OPEN = 6;//准备中不可操作

        public ServerInfo(XMLNode server)
        {
            // Every attribute is read unconditionally; id, port, state and open_time go through
            // int.Parse, so a non-numeric value makes construction throw.
            Id = int.Parse(server["@id"].ToString());
            Name = server["@name"].ToString();
            IP = server["@ip"].ToString();
            Port = int.Parse(server["@port"].ToString());
            State = int.Parse(server["@state"].ToString());
            StateDesc = server["@state_desc"].ToString();
            // OpenTime is stored as the int given, and nothing here converts it.
            OpenTime = int.Parse(server["@open_time"].ToString());
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string IP { get;private set; }
        public int Port { get; private set; }
        public int State { get; private set; }    //服务器状态， 1-新区 2-推荐 3-火爆 4-维护 5-畅通 6-待开放
        public string StateDesc { get; private set; }  //状态描述
        public int OpenTime { get;private set; } //开启时间


        public string ServerStateStr(bool hasColor = true)
        {
            // A State outside 1–6 matches no branch and leaves str empty, though it is still
            // wrapped in color below.
            string str = "";
            if (State == SERVER_STATE_NEW)
            {
                str = LanguageManager.GetWord("ServerInfo_100");
            }
            else if (State == SERVER_STATE_REC)
            {
                str = LanguageManager.GetWord("ServerInfo_200");
            }
            else if (State == SERVER_STATE_BUSY)
            {
                str = LanguageManager.GetWord("ServerInfo_300");
            }
            else if (State == SERVER_STATE_CLOSE)
            {
                str = LanguageManager.GetWord("ServerInfo_400");
            }
            else if (State == SERVER_STATE_NORMAL)
            {
                str = LanguageManager.GetWord("ServerInfo_500");
            }
            else if (State == SERVER_STATE_PREPARE_OPEN)
            {
                str = LanguageManager.GetWord("ServerInfo_600");
            }

            // Passing false returns the bare localized word with no color tag.
            if (hasColor)
            {
                string color = GetStateColor();
                str = string.Format(color, str);
            }
            return str;
        }

        public string GetStateColor()
        {
            // Each result is a format string with a color tag around the {0} placeholder; an
            // unknown State falls back to the same tag as SERVER_STATE_NEW.
            string colorStr = "[FED600]{0}[-]";

            if (State == SERVER_STATE_NEW)
            {
                colorStr = "[FED600]{0}[-]";
            }
            else if (State == SERVER_STATE_REC)
            {
                colorStr = "[03cc04]{0}[-]";
            }
            else if (State == SERVER_STATE_NORMAL)
            {
                colorStr = "[03cc04]{0}[-]";
            }
            else if (State == SERVER_STATE_BUSY)
            {
                colorStr = "[FF0000]{0}[-]";
            }
            else if (State == SERVER_STATE_CLOSE)
            {
                colorStr = "[a3a3a3]{0}[-]";
            }
            else if (State == SERVER_STATE_PREPARE_OPEN)
            {
                colorStr = "[a3a3a3]{0}[-]";
            }

            return colorStr;
        }

        public string GetIconName()
        {
            // Only SERVER_STATE_CLOSE maps to icon_page_4; every other state, including unknown
            // ones, gets icon_page_2.
            if (State == SERVER_STATE_REC || State == SERVER_STATE_NEW)
            {
                return "icon_page_2";
            }
            else if (State == SERVER_STATE_NORMAL)
            {
                return "icon_page_2";
            }
            else if (State == SERVER_STATE_BUSY)
            {
                return "icon_page_2";
            }
            else if (State == SERVER_STATE_CLOSE)
            {
                return "icon_page_4";
            }            
            return "icon_page_2";
        }
    }
}
