using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to cancelling the search: code 0 when cancelled.
    /// </summary>
    public class PvpDuelCancelMatchMsg_36_6
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
