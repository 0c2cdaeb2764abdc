/*
 * Reads a summon boss damage ranking from the message stream: read takes one row's fields in a
 * fixed order and readLoop collects rows behind a short count; nothing here writes rows back.
 */
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A row of a summon boss's damage ranking.
    /// </summary>
    public class PSummonBossRank
    {
        public uint roleId;
        public string name;
        public ushort rank;
        public byte job;
        public uint damage;
        public ushort level;

        public void read(MemoryStream msdata)
        {
            // The order roleId, name, rank, job, damage, level must match what the server sends,
            // since each read starts where the last one ended.
            roleId = proto_util.readUInt(msdata);
            name = proto_util.readString(msdata);
            rank = proto_util.readUShort(msdata);
            job = proto_util.readUByte(msdata);
            damage = proto_util.readUInt(msdata);
            level = proto_util.readUShort(msdata);
        }

        public static void readLoop(MemoryStream msdata, List<PSummonBossRank> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PSummonBossRank tmp = new PSummonBossRank();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }
    }
}
