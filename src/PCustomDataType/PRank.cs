using System.Collections.Generic;
using System.IO;
using Proto;

namespace PCustomDataType
{
    /// <summary>
    /// One row of a ranking, or one player as the server shows him to others: the player (role, one
    /// entry), the ranked values (data[0]: the level, fight value, realm id or charm the board is
    /// sorted by), the guild's name, the equipment worn and, on the pet board, the pet (trump, one
    /// entry).
    /// </summary>
    public class PRank
    {
        public List<PRankRole> role = new List<PRankRole>();
        public List<uint> data = new List<uint>();
        public string guildName = string.Empty;
        public List<PGoods> goodsList = new List<PGoods>();
        public List<PTrump> trump = new List<PTrump>();

        public void read(MemoryStream msdata)
        {
            PRankRole.readLoop(msdata, role);
            proto_util.readLoopUInt(msdata, data);
            guildName = proto_util.readString(msdata);
            PGoods.readLoop(msdata, goodsList);
            PTrump.readLoop(msdata, trump);
        }

        public void write(MemoryStream msdata)
        {
            PRankRole.writeLoop(msdata, role);
            proto_util.writeLoopUInt(msdata, data);
            proto_util.writeString(msdata, guildName);
            PGoods.writeLoop(msdata, goodsList);
            PTrump.writeLoop(msdata, trump);
        }

        public static void readLoop(MemoryStream msdata, List<PRank> p)
        {
            int cnt = proto_util.readShort(msdata);
            for (int i = 0; i < cnt; i++)
            {
                PRank tmp = new PRank();
                tmp.read(msdata);
                p.Add(tmp);
            }
        }

        public static void writeLoop(MemoryStream msdata, List<PRank> p)
        {
            proto_util.writeShort(msdata, (short)p.Count);
            foreach (var val in p)
            {
                val.write(msdata);
            }
        }
    }
}
