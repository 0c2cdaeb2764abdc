using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to asking for a match: code 0 when the search began.
    /// </summary>
    public class PvpDuelClickMatchMsg_36_5
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
