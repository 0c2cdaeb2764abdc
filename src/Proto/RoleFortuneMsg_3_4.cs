using System.IO;

namespace Proto
{
    /// <summary>
    /// The player's money now: gold and diamonds.
    /// </summary>
    public class RoleFortuneMsg_3_4
    {
        public uint gold;
        public uint diamond;

        public void read(MemoryStream msdata)
        {
            gold = proto_util.readUInt(msdata);
            diamond = proto_util.readUInt(msdata);
        }
    }
}
