using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The reply to 20.1: one page of a ranking board: the board's type (1 level, 2 fight value,
    /// 3 guild, 4 realm, 5 charm, 6 pet), the page and the number of pages, the player's own place
    /// on it (0: not ranked), and the page's rows.
    /// </summary>
    public class RankInfoMsg_20_1
    {
        public ushort type;
        public byte page;
        public byte pageSum;
        public ushort pos;
        public List<PRank> info = new List<PRank>();

        public void read(MemoryStream msdata)
        {
            type = proto_util.readUShort(msdata);
            page = proto_util.readUByte(msdata);
            pageSum = proto_util.readUByte(msdata);
            pos = proto_util.readUShort(msdata);
            PRank.readLoop(msdata, info);
        }
    }
}
