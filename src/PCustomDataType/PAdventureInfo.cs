/*
 * Decodes one adventure entry: id, opponent level, name, guild name, job, status, then the
 * opponent's pet list. This type can only be read, not written.
 */
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// One adventure: its id, the opponent met there (level, name, guild, job, pets) and its status
    /// (2: it can be fought, 3: beaten).
    /// </summary>
    public class PAdventureInfo
    {
        public uint adventureId;
        public ushort level;
        public string name;
        public string guildName;
        public byte job;
        public byte status;
        /// <summary>
        /// Created empty so the read can append to it. A second read on the same object would add
        /// more pets to the list.
        /// </summary>
        public List<PTrump> trumps = new List<PTrump>();

        public void read(MemoryStream msdata)
        {
            adventureId = proto_util.readUInt(msdata);
            level = proto_util.readUShort(msdata);
            name = proto_util.readString(msdata);
            guildName = proto_util.readString(msdata);
            job = proto_util.readUByte(msdata);
            status = proto_util.readUByte(msdata);
            // The pet list comes last in the record. PTrump.readLoop reads its own count prefix.
            PTrump.readLoop(msdata, trumps);
        }

        public static void readLoop(MemoryStream msdata, List<PAdventureInfo> p)
        {
            // The adventure count is a signed short. Each entry is read fully, including its pets,
            // before the next one starts.
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PAdventureInfo tmp = new PAdventureInfo();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }
    }
}
