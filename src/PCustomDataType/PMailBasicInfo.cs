using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A mail in the player's mail list as the server sends it: its state (status 1 sorts before 0),
    /// when it was sent, and its id.
    /// </summary>
    public class PMailBasicInfo
    {
        public byte status;
        public uint sendTime;
        public uint id;

        public void read(MemoryStream msdata)
        {
            status = proto_util.readUByte(msdata);
            sendTime = proto_util.readUInt(msdata);
            id = proto_util.readUInt(msdata);
        }

        public void write(MemoryStream msdata)
        {
            proto_util.writeUByte(msdata, status);
            proto_util.writeUInt(msdata, sendTime);
            proto_util.writeUInt(msdata, id);
        }
    }
}
