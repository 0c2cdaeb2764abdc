using System;
using System.Collections.Generic;
using System.IO;
using com.game.module.test;

namespace com.game.module.login
{
    /// <summary>
    /// The server list, read from Data/ServerList.xml: ids newest first, and each server's info.
    /// </summary>
    public class SelectServerMode : BaseMode<SelectServerMode>
    {
        public const string FILE = "Data/ServerList.xml";

        public List<int> serverIdList = new List<int>();
        private readonly Dictionary<int, ServerInfo> servers = new Dictionary<int, ServerInfo>();

        public void LoadServerList()
        {
            string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, FILE));
            SetServerList(new XMLParser().Parse(text).GetNodeList("servers>0>server"));
        }

        public void SetServerList(XMLNodeList nodes)
        {
            servers.Clear();
            serverIdList.Clear();
            foreach (XMLNode node in nodes)
            {
                ServerInfo info = new ServerInfo(node);
                servers[info.Id] = info;
                serverIdList.Add(info.Id);
            }
            serverIdList.Sort((a, b) => b.CompareTo(a));
            DataUpdate(LoginMode.Instance.UPDATE_SERVER);
        }

        /// <summary>The server with that id, or null.</summary>
        public ServerInfo GetServerInfoByServerId(int serverId)
        {
            ServerInfo info;
            servers.TryGetValue(serverId, out info);
            return info;
        }

        /// <summary>The newest server of state new, or null.</summary>
        public ServerInfo GetNewServer()
        {
            return FirstOfState(ServerInfo.SERVER_STATE_NEW);
        }

        /// <summary>The newest recommended server, or null.</summary>
        public ServerInfo GetRecomServer()
        {
            return FirstOfState(ServerInfo.SERVER_STATE_REC);
        }

        /// <summary>The recommended server, else the newest one, else null for an empty list.</summary>
        public ServerInfo GetDefaultServer()
        {
            ServerInfo info = GetRecomServer();
            if (info == null && serverIdList.Count > 0)
            {
                info = servers[serverIdList[0]];
            }
            return info;
        }

        private ServerInfo FirstOfState(int state)
        {
            foreach (int id in serverIdList)
            {
                if (servers[id].State == state)
                {
                    return servers[id];
                }
            }
            return null;
        }
    }
}
