using System.IO;
using com.game;
using com.game.module.test;
using com.net.interfaces;
using Proto;

namespace Com.Game.Module.Chat
{
    /// <summary>
    /// The chat's network side: a line (11.1) or a voice message (11.2) is sent on a channel, and
    /// the lines and voice messages the server passes on (11.1, 11.2) go to ChatMode.
    /// </summary>
    public class ChatControl : BaseControl<ChatControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("2817", Fun_11_1);
            AppNet.main.addCMD("2818", Fun_11_2);
        }

        /// <summary>Opens the chat window on the world channel.</summary>
        public void OpenChatUI()
        {
            ChatView.Instance.OpenView();
        }

        public void SendChat(byte chatType, uint receiverId, string content)
        {
            MemoryStream stream = new MemoryStream();
            Module_11.write_11_1(stream, chatType, receiverId, content);
            AppNet.gameNet.send(stream, 11, 1);
        }

        public void SendVoice(byte chatType, uint receiverId, byte[] sound)
        {
            MemoryStream stream = new MemoryStream();
            Module_11.write_11_2(stream, chatType, receiverId, sound);
            AppNet.gameNet.send(stream, 11, 2);
        }

        private void Fun_11_1(INetData data)
        {
            ChatMsg_11_1 msg = new ChatMsg_11_1();
            msg.read(data.GetMemoryStream());
            Singleton<ChatMode>.Instance.AddChat(new ChatVo(msg));
        }

        private void Fun_11_2(INetData data)
        {
            ChatVoiceMsg_11_2 msg = new ChatVoiceMsg_11_2();
            msg.read(data.GetMemoryStream());
            Singleton<ChatMode>.Instance.AddChat(new ChatVo(msg));
        }
    }
}
