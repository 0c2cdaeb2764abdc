using System.IO;

namespace Proto
{
    /// <summary>
    /// A voice message the server passes on (11.2): its channel (1 world, 2 private), the sender (id,
    /// name, job, level, VIP level, fight value, as in 11.1) and the recorded audio (a count (i16)
    /// and its bytes, as 11.2 sends it).
    /// </summary>
    public class ChatVoiceMsg_11_2
    {
        public byte chatType;
        public uint senderId;
        public string senderName = string.Empty;
        public byte senderJob;
        public ushort senderLvl;
        public byte senderVip;
        public uint senderFight;
        public byte[] sound = new byte[0];

        public void read(MemoryStream msdata)
        {
            chatType = proto_util.readUByte(msdata);
            senderId = proto_util.readUInt(msdata);
            senderName = proto_util.readString(msdata);
            senderJob = proto_util.readUByte(msdata);
            senderLvl = proto_util.readUShort(msdata);
            senderVip = proto_util.readUByte(msdata);
            senderFight = proto_util.readUInt(msdata);
            sound = new byte[proto_util.readShort(msdata)];
            msdata.Read(sound, 0, sound.Length);
        }
    }
}
