using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The answer to asking for another player's pet shown in chat (38.22): code 0 when found, then
    /// the pet.
    /// </summary>
    public class TrumpChatShowMsg_38_22
    {
        public byte code;
        public PTrump trump = new PTrump();

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            trump.read(msdata);
        }
    }
}
