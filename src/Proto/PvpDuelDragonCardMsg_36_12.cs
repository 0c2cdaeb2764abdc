using System.IO;

namespace Proto
{
    /// <summary>
    /// The player's dragon cards, the duel's currency.
    /// </summary>
    public class PvpDuelDragonCardMsg_36_12
    {
        public uint dragonCard;

        public void read(MemoryStream msdata)
        {
            dragonCard = proto_util.readUInt(msdata);
        }
    }
}
