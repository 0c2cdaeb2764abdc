using com.game.vo;
using Proto;

namespace Com.Game.Module.Chat
{
    /// <summary>
    /// A chat line as the server passed it on (11.1): channel, sender and words.
    /// </summary>
    public class ChatVo
    {
        public byte chatType;
        public uint senderId;
        public string senderName;
        public byte senderJob;
        public int senderLvl;
        public byte senderVip;
        public uint senderFight;
        public string content;

        public ChatVo(ChatMsg_11_1 msg)
        {
            chatType = msg.chatType;
            senderId = msg.senderId;
            senderName = msg.senderName;
            senderJob = msg.senderJob;
            senderLvl = msg.senderLvl;
            senderVip = msg.senderVip;
            senderFight = msg.senderFight;
            content = msg.content;
        }

        /// <summary>The sender as a player, for his card.</summary>
        public PlayerVo ToPlayerVo()
        {
            PlayerVo vo = new PlayerVo { Id = senderId, Name = senderName, job = senderJob, vip = senderVip };
            vo.Level = senderLvl;
            vo.FightPoint = senderFight;
            return vo;
        }
    }
}
