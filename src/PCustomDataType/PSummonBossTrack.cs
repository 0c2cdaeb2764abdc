/*
 * Reads the history of a summon boss from the message stream: each entry is five single-byte
 * fields read in order, and readLoop collects entries behind a short count.
 */
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A boss came (bHour:bMin) and went (eHour:eMin): summonType 1 when it was killed, else it fled.
    /// </summary>
    public class PSummonBossTrack
    {
        public byte bHour;
        public byte bMin;
        public byte eHour;
        public byte eMin;
        public byte summonType;

        public void read(MemoryStream msdata)
        {
            bHour = proto_util.readUByte(msdata);
            bMin = proto_util.readUByte(msdata);
            eHour = proto_util.readUByte(msdata);
            eMin = proto_util.readUByte(msdata);
            summonType = proto_util.readUByte(msdata);
        }

        public static void readLoop(MemoryStream msdata, List<PSummonBossTrack> p)
        {
            // A count of zero or below leaves p unchanged; entries are appended, not replacing
            // what p already holds.
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PSummonBossTrack tmp = new PSummonBossTrack();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }
    }
}
