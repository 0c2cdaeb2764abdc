using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// A trial stage was fought: the stage as it is now, and the reward it gives (goods id and
    /// count), to be taken free or doubled.
    /// </summary>
    public class DungeonTrialRewardMsg_8_42
    {
        public PTrialInfo info = new PTrialInfo();
        public List<PKeyValue> reward = new List<PKeyValue>();

        public void read(MemoryStream msdata)
        {
            info.read(msdata);
            PKeyValue.readLoop(msdata, reward);
        }
    }
}
