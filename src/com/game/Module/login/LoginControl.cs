using System.Collections.Generic;
using System.IO;
using com.game.manager;
using com.game.module.main;
using com.game.module.map;
using com.game.module.test;
using com.game.Public.Message;
using com.game.vo;
using com.net.interfaces;
using com.u3d.bases.display;
using com.u3d.bases.display.vo;
using PCustomDataType;
using Proto;

namespace com.game.module.login
{
    /// <summary>
    /// Connects to the chosen server and sends the login request (1.1); its reply fills MeVo and
    /// puts the player on the map with the main UI (MainView), and the server's settings (1.2) go
    /// to GameConfig.
    /// </summary>
    public class LoginControl : BaseControl<LoginControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("257", Fun_1_1);
            AppNet.main.addCMD("258", Fun_1_2);
        }

        /// <summary>Connects to server when not connected yet, then asks to log account in there.</summary>
        public void Login(string account, ServerInfo server)
        {
            if (server == null)
            {
                return;
            }
            if (!AppNet.gameNet.connected || AppNet.ip != server.IP || AppNet.port != server.Port)
            {
                AppNet.ip = server.IP;
                AppNet.port = server.Port;
                if (!AppNet.gameNet.connect())
                {
                    return;
                }
            }
            LoginMode.Instance.serverName = server.Name;
            LoginView.Instance.ServerId = server.Id;
            MeVo.instance.accountName = account;
            MeVo.instance.serverId = (uint)server.Id;
            MemoryStream stream = new MemoryStream();
            Module_1.write_1_1(stream, account, (ushort)server.Id);
            AppNet.gameNet.send(stream, 1, 1);
        }

        /// <summary>The server's settings (1.2): a list of numbered values for GameConfig.</summary>
        private void Fun_1_2(INetData data)
        {
            List<PKeyString> keys = new List<PKeyString>();
            PKeyString.readLoop(data.GetMemoryStream(), keys);
            GameConfig.setKeyStringDic(keys);
        }

        private void Fun_1_1(INetData data)
        {
            RoleLoginMsg_1_1 msg = new RoleLoginMsg_1_1();
            msg.read(data.GetMemoryStream());
            if (msg.code != 0)
            {
                MessageManager.ShowError(LanguageManager.GetWord("LoginControl_100"));
                return;
            }
            MeVo me = MeVo.instance;
            me.Id = msg.id;
            me.Name = msg.name;
            me.Type = DisplayType.ROLE;
            me.job = msg.job;
            me.sex = msg.sex;
            me.Level = msg.level;
            me.mapId = msg.mapId;
            me.X = msg.x / 100f;
            me.Y = msg.y / 100f;
            me.gold = msg.gold;
            me.diamond = msg.diamond;
            me.ClothUrl = "Model/Role/role_" + msg.job + ".assetbundle";
            me.setAttrByPBaseAttr(msg.attr);
            me.regTime = msg.regTime;
            me.guildId = msg.guildId;
            LoginView.Instance.CloseView();
            Singleton<MapMode>.Instance.EnterMap(msg.mapId);
            Singleton<MainView>.Instance.OpenView();
            AppFacde.instance.InitAfterIntoScene();
        }

        /// <summary>Seconds the server took to answer the last request.</summary>
        public float getLastDelayTime()
        {
            return AppNet.gameNet.lastDelay;
        }
    }
}
