using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>The lucky roulettes running (29.35), pushed once the player is in the world.</summary>
    public class GiftLuckyRouletteInfoMsg_29_35
    {
        public List<PLuckyRoulette> list = new List<PLuckyRoulette>();

        public void read(MemoryStream msdata)
        {
            PLuckyRoulette.readLoop(msdata, list);
        }
    }
}
