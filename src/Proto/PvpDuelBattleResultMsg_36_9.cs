using System.IO;

namespace Proto
{
    /// <summary>
    /// The duel's end: result 1 won, 0 lost, and the score it gave.
    /// </summary>
    public class PvpDuelBattleResultMsg_36_9
    {
        public byte result;
        public uint score;

        public void read(MemoryStream msdata)
        {
            result = proto_util.readUByte(msdata);
            score = proto_util.readUInt(msdata);
        }
    }
}
