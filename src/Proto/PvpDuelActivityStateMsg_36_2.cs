using System.IO;

namespace Proto
{
    /// <summary>
    /// Whether the duel is open now (state 1) or not (0).
    /// </summary>
    public class PvpDuelActivityStateMsg_36_2
    {
        public byte state;

        public void read(MemoryStream msdata)
        {
            state = proto_util.readUByte(msdata);
        }
    }
}
