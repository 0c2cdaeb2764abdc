/*
 * Decodes a duel opponent. It reads the id and level, then a count-prefixed list of stat blocks,
 * then the pet list through PTrump.readLoop.
 */
using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// A duel opponent: its role id on the map, its level, its stats (role[0]) and its pets.
    /// </summary>
    public class PBattleRole
    {
        public uint id;
        public ushort level;
        public List<PBaseAttr> role = new List<PBaseAttr>();
        public List<PTrump> trumpList = new List<PTrump>();

        public void read(MemoryStream msdata)
        {
            id = proto_util.readUInt(msdata);
            level = proto_util.readUShort(msdata);
            // The stat list uses the same signed 16-bit count as the readLoop methods but is read
            // inline. A count of 0 leaves role empty, and then role[0] does not exist.
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PBaseAttr attr = new PBaseAttr();
                attr.read(msdata);
                role.Add(attr);
            }
            // Pets follow the stat blocks, so all stat blocks must be read before this call.
            PTrump.readLoop(msdata, trumpList);
        }

        public static void readLoop(MemoryStream msdata, List<PBattleRole> p)
        {
            // Each opponent is read completely, stats and pets, before the next one.
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PBattleRole tmp = new PBattleRole();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }
    }
}
