using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to taking a trial reward: code 0 when taken.
    /// </summary>
    public class DungeonGetTrialRewardMsg_8_43
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
