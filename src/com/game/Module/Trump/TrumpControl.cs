using System.IO;
using com.game;
using com.game.module.test;
using com.net.interfaces;
using PCustomDataType;
using Proto;
using com.game.Public.Message;
using Com.Game.Module.Waiting;
using UnityEngine;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The pets' requests to the server, and its replies for TrumpMode: the pet list (38.1), a
    /// pet after a star (38.3), a quality (38.4), equipment (38.6) or exp items (38.11), and the
    /// skill points (38.9); another player's pet shown in chat (38.22) opens TrumpChatShowView.
    /// </summary>
    public class TrumpControl : BaseControl<TrumpControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("9729", Fun_38_1);
            AppNet.main.addCMD("9731", Fun_38_3);
            AppNet.main.addCMD("9732", Fun_38_4);
            AppNet.main.addCMD("9734", Fun_38_6);
            AppNet.main.addCMD("9737", Fun_38_9);
            AppNet.main.addCMD("9739", Fun_38_11);
            AppNet.main.addCMD("9749", Fun_38_21);
            AppNet.main.addCMD("9750", Fun_38_22);
        }

        private void Fun_38_1(INetData data)
        {
            TrumpListMsg_38_1 msg = new TrumpListMsg_38_1();
            msg.read(data.GetMemoryStream());
            Singleton<TrumpMode>.Instance.SetTrumpList(msg.trumpList);
        }

        /// <summary>Tells the server the active pet's HP (38.18).</summary>
        public void SendHpChange(uint hp)
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_18(stream, hp);
            AppNet.gameNet.send(stream, 38, 18);
        }

        /// <summary>Tells the server the pet petId came back to life (38.19).</summary>
        public void PetRelive(uint petId)
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_19(stream, petId);
            AppNet.gameNet.send(stream, 38, 19);
        }

        /// <summary>When the player last showed a pet in chat (Time.time).</summary>
        public float prevSendTime = -100f;

        /// <summary>Asks to raise the star of the pet id kept at location (38.3).</summary>
        public void SendUpStarTrump(byte location, uint id)
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_3(stream, location, id);
            AppNet.gameNet.send(stream, 38, 3);
        }

        /// <summary>Asks to raise the quality of the pet id kept at location (38.4).</summary>
        public void SendUpQuality(byte location, uint id)
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_4(stream, location, id);
            AppNet.gameNet.send(stream, 38, 4);
        }

        /// <summary>Asks to put the item of slot pos (1 to 5) on the pet id kept at location (38.6).</summary>
        public void SendEmbedItem(byte location, uint id, byte pos)
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_6(stream, location, id, pos);
            AppNet.gameNet.send(stream, 38, 6);
        }

        /// <summary>Asks to feed count exp items goodsId to the pet id kept at location (38.11).</summary>
        public void SendUseTrumpExpItem(byte location, uint id, uint goodsId, ushort count)
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_11(stream, location, id, goodsId, count);
            AppNet.gameNet.send(stream, 38, 11);
        }

        /// <summary>Asks to show the pet id in chat channel chatType (1 world, 3 guild) (38.21).</summary>
        public void SendShowToChat(byte chatType, uint id)
        {
            prevSendTime = Time.time;
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_21(stream, id, chatType);
            AppNet.gameNet.send(stream, 38, 21);
        }

        private void Fun_38_3(INetData data)
        {
            TrumpUpStarMsg_38_3 msg = new TrumpUpStarMsg_38_3();
            msg.read(data.GetMemoryStream());
            UpdateTrump(msg.code, msg.trump, TrumpMode.UPDATE_STAR);
        }

        private void Fun_38_4(INetData data)
        {
            TrumpUpQualityMsg_38_4 msg = new TrumpUpQualityMsg_38_4();
            msg.read(data.GetMemoryStream());
            UpdateTrump(msg.code, msg.trump, TrumpMode.UPDATE_QUALITY);
        }

        private void Fun_38_6(INetData data)
        {
            TrumpEmbedItemMsg_38_6 msg = new TrumpEmbedItemMsg_38_6();
            msg.read(data.GetMemoryStream());
            PKeyValue item = msg.trump.embedItems.Find(e => e.key == msg.pos);
            Singleton<TrumpMode>.Instance.WearedEquip = new uint[] { msg.pos, item == null ? 0 : item.val };
            UpdateTrump(msg.code, msg.trump, TrumpMode.UPDATE_EQUIP);
        }

        private void Fun_38_9(INetData data)
        {
            TrumpSkillPointMsg_38_9 msg = new TrumpSkillPointMsg_38_9();
            msg.read(data.GetMemoryStream());
            Singleton<TrumpMode>.Instance.skillPointInfo = msg;
            Singleton<TrumpMode>.Instance.skillPointTime = Time.time;
            Singleton<TrumpMode>.Instance.DataUpdate(TrumpMode.UPDATE_SKILL_POINT);
        }

        private void Fun_38_11(INetData data)
        {
            TrumpUseExpItemMsg_38_11 msg = new TrumpUseExpItemMsg_38_11();
            msg.read(data.GetMemoryStream());
            UpdateTrump(msg.code, msg.trump, TrumpMode.UPDATE_ATTR);
        }

        private void Fun_38_21(INetData data)
        {
            TrumpShowToChatMsg_38_21 msg = new TrumpShowToChatMsg_38_21();
            msg.read(data.GetMemoryStream());
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        /// <summary>Asks for the pet id of the player roleId, shown in chat (38.22).</summary>
        public void SendGetChatTrump(ulong roleId, uint id)
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_22(stream, roleId, id);
            AppNet.gameNet.send(stream, 38, 22);
        }

        private void Fun_38_22(INetData data)
        {
            TrumpChatShowMsg_38_22 msg = new TrumpChatShowMsg_38_22();
            msg.read(data.GetMemoryStream());
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
                return;
            }
            Singleton<TrumpMode>.Instance.P_Trump = msg.trump;
            Singleton<TrumpChatShowView>.Instance.OpenView();
        }

        /// <summary>The answer to a request on one pet: the error, or the pet's new data for TrumpMode.</summary>
        private void UpdateTrump(byte code, PTrump trump, int update)
        {
            Singleton<WaitingView>.Instance.CloseView();
            if (code != 0)
            {
                ErrorCodeManager.ShowError(code);
            }
            else
            {
                Singleton<TrumpMode>.Instance.UpdateTrump(trump, update);
            }
        }
    }
}
