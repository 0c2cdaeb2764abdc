/*
 * Sends the exchange shop's requests to the server and turns its replies into ExchangeMode state.
 * Each request serializes its fields into a MemoryStream and sends it under a module and command
 * number. Each registered handler parses its message and passes it on. Registering the handlers
 * also requests both point totals, so the mode holds values before any shop view opens.
 */
using com.game.module.test;
using Proto;
using System.IO;
using com.game;
using com.net;
using Com.Game.Module.Arena;
using PCustomDataType;
using com.net.interfaces;
using com.game.Public.Message;
using com.game.manager;

namespace Com.Game.Module.Exchange
{
    public class ExchangeControl : BaseControl<ExchangeControl>
    {
        public ExchangeControl()
        {
        }

        protected override void NetListener()
        {
            AppNet.main.addCMD("4097", ReceiveExchangeInfo);
            AppNet.main.addCMD("4098", ReceiveExchangeItemInfo);
            AppNet.main.addCMD("4099", ReceiveExchangeUpdateInfo);

            //积分变化了
            AppNet.main.addCMD("819", RecevivePointInfo);

            //主动拉取积分值
            this.SendRequestForPointInfo(ExchangeMode.Type_PVP);
            this.SendRequestForPointInfo(ExchangeMode.Type_TOWER);
        }

        /// <summary>
        /// ExchangeMode.SetPoint stores a reply only when its type is Type_PVP or Type_TOWER.
        /// </summary>
        public void SendRequestForPointInfo(byte type)
        {
            MemoryStream stream = new MemoryStream();
            Module_3.write_3_51(stream, type);
            AppNet.gameNet.send(stream, 3, 51);
        }

        private void RecevivePointInfo(INetData data)
        {
            RolePointMsg_3_51 msg = new RolePointMsg_3_51();
            msg.read(data.GetMemoryStream());
            Singleton<ExchangeMode>.Instance.SetPoint(msg);
        }

        /// <summary>
        /// 请求兑换信息
        /// </summary>
        public void RequestForExchangeInfo(byte type)
        {
            MemoryStream stream = new MemoryStream();
            Module_16.write_16_1(stream, type);
            AppNet.gameNet.send(stream, 16, 1);
        }

        private void ReceiveExchangeInfo(INetData data)
        {
            ExchangeInfoMsg_16_1 msg = new ExchangeInfoMsg_16_1();
            msg.read(data.GetMemoryStream());
            Singleton<ExchangeMode>.Instance.SetExchangeInfo(msg);
        }

        /// <summary>
        /// 兑换物品
        /// </summary>
        public void ExchangeItem(byte type, byte pos)
        {
            // pos is the slot number, 1 to 6, that ExchangeView reads from the slot object's name.
            MemoryStream stream = new MemoryStream();
            Module_16.write_16_2(stream, type, pos);
            AppNet.gameNet.send(stream, 16, 2);
        }

        /// <summary>
        /// This handler stores nothing; the mode's slot lists change only through SetExchangeInfo
        /// and UpdateExchangeInfo.
        /// </summary>
        private void ReceiveExchangeItemInfo(INetData data)
        {
            ExchangeDoMsg_16_2 msg = new ExchangeDoMsg_16_2();
            msg.read(data.GetMemoryStream());
            // Any nonzero code is shown through ErrorCodeManager, and zero shows the localized
            // success text.
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
            }
            else
            {
                MessageManager.Show(LanguageManager.GetWord("ExchangeControl_100"));
            }
        }

        private void ReceiveExchangeUpdateInfo(INetData data)
        {
            ExchangeUpdateMsg_16_3 msg = new ExchangeUpdateMsg_16_3();
            msg.read(data.GetMemoryStream());
            Singleton<ExchangeMode>.Instance.UpdateExchangeInfo(msg);
        }
    }
}
