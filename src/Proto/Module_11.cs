using System.IO;

namespace Proto
{
    /// <summary>
    /// Chat requests: a line (11.1) and a voice message (11.2), each on a channel (chatType: 1 world,
    /// 2 private) and to a receiver (the player's id on the private channel, else 0).
    /// </summary>
    public class Module_11
    {
        public static void write_11_1(MemoryStream msdata, byte chatType, uint receiverId, string content)
        {
            proto_util.writeUByte(msdata, chatType);
            proto_util.writeUInt(msdata, receiverId);
            proto_util.writeString(msdata, content);
        }

        /// <summary>The recorded audio goes as a count (i16) and its bytes.</summary>
        public static void write_11_2(MemoryStream msdata, byte chatType, uint receiverId, byte[] sound)
        {
            proto_util.writeUByte(msdata, chatType);
            proto_util.writeUInt(msdata, receiverId);
            proto_util.writeShort(msdata, (short)sound.Length);
            msdata.Write(sound, 0, sound.Length);
        }
    }
}
