using com.game.vo;
using Proto;

namespace Com.Game.Module.Chat
{
    /// <summary>
    /// A chat line as the server passed it on: channel, sender and words (11.1), with the owner and
    /// id of the pet it shows (0 for a plain line); or a voice line (11.2): its sound, and the key
    /// that ChatMode gives it.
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
        public ulong trumpOwner;
        public uint trumpId;
        /// <summary>The recorded audio of a voice line, null for a line of words.</summary>
        public byte[] sound;
        public string soundKey;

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
            trumpOwner = msg.trumpOwner;
            trumpId = msg.trumpId;
        }

        public ChatVo(ChatVoiceMsg_11_2 msg)
        {
            chatType = msg.chatType;
            senderId = msg.senderId;
            senderName = msg.senderName;
            senderJob = msg.senderJob;
            senderLvl = msg.senderLvl;
            senderVip = msg.senderVip;
            senderFight = msg.senderFight;
            sound = msg.sound;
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
