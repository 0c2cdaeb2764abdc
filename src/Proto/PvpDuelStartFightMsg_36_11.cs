using System.IO;

namespace Proto
{
    /// <summary>
    /// The duel's start: code 0, then the seconds before the fight begins (0: it begins now).
    /// </summary>
    public class PvpDuelStartFightMsg_36_11
    {
        public byte code;
        public byte time;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            time = proto_util.readUByte(msdata);
        }
    }
}
