using System.IO;

namespace Proto
{
    /// <summary>
    /// A chat line the server passes on (11.1): its channel (1 world, 2 private), the sender (id,
    /// name, job, level, VIP level, fight value) and the words; for a pet shown in chat (38.21) its
    /// owner and id, the words its name (both 0 for a plain line).
    /// </summary>
    public class ChatMsg_11_1
    {
        public byte chatType;
        public uint senderId;
        public string senderName = string.Empty;
        public byte senderJob;
        public ushort senderLvl;
        public byte senderVip;
        public uint senderFight;
        public string content = string.Empty;
        public ulong trumpOwner;
        public uint trumpId;

        public void read(MemoryStream msdata)
        {
            chatType = proto_util.readUByte(msdata);
            senderId = proto_util.readUInt(msdata);
            senderName = proto_util.readString(msdata);
            senderJob = proto_util.readUByte(msdata);
            senderLvl = proto_util.readUShort(msdata);
            senderVip = proto_util.readUByte(msdata);
            senderFight = proto_util.readUInt(msdata);
            content = proto_util.readString(msdata);
            trumpOwner = proto_util.readULong(msdata);
            trumpId = proto_util.readUInt(msdata);
        }
    }
}
