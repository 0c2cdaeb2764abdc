using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A mail in the player's mail list as the server sends it: its state (status 1 unread, sorted
    /// before 0, read), when it was sent, its id and its title.
    /// </summary>
    public class PMailBasicInfo
    {
        public byte status;
        public uint sendTime;
        public uint id;
        public string title = string.Empty;

        public void read(MemoryStream msdata)
        {
            status = proto_util.readUByte(msdata);
            sendTime = proto_util.readUInt(msdata);
            id = proto_util.readUInt(msdata);
            title = proto_util.readString(msdata);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUByte(msdata, status);
            proto_util.writeUInt(msdata, sendTime);
            proto_util.writeUInt(msdata, id);
            proto_util.writeString(msdata, title);
        }

        public static void readLoop(MemoryStream msdata, List<PMailBasicInfo> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PMailBasicInfo tmp = new PMailBasicInfo();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }
    }
}
