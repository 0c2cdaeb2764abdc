/*
 * Decodes the duel ranking reply: read hands msdata to PPvpDuelRank.readLoop, which fills list
 * with the rows it reads.
 */
using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// The duel ranking.
    /// </summary>
    public class PvpDuelRankListMsg_36_4
    {
        public List<PPvpDuelRank> list = new List<PPvpDuelRank>();

        public void read(MemoryStream msdata)
        {
            PPvpDuelRank.readLoop(msdata, list);
        }
    }
}
