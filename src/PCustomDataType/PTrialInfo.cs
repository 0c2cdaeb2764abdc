using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// One stage of the five-element trial: its map, the wave the player is at (above waveSum once
    /// every wave is cleared) and the number of waves.
    /// </summary>
    public class PTrialInfo
    {
        public uint mapid;
        public ushort wave;
        public ushort waveSum;

        public void read(MemoryStream msdata)
        {
            mapid = proto_util.readUInt(msdata);
            wave = proto_util.readUShort(msdata);
            waveSum = proto_util.readUShort(msdata);
        }

        public static void readLoop(MemoryStream msdata, List<PTrialInfo> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PTrialInfo tmp = new PTrialInfo();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }
    }
}
