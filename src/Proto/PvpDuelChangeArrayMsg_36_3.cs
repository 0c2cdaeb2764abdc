using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to saving the duel line-up: code 0 when saved.
    /// </summary>
    public class PvpDuelChangeArrayMsg_36_3
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
