/*
 * Decodes the trial's stages by letting PTrialInfo.readLoop read them from the stream into info.
 */
using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The five-element trial's stages.
    /// </summary>
    public class DungeonTrialInfoMsg_8_41
    {
        public List<PTrialInfo> info = new List<PTrialInfo>();

        public void read(MemoryStream msdata)
        {
            PTrialInfo.readLoop(msdata, info);
        }
    }
}
