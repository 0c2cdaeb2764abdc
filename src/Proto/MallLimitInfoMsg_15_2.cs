using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>A page of limited offers (15.2): the page and its offers.</summary>
    public class MallLimitInfoMsg_15_2
    {
        public byte page;
        public List<PLimitGoods> limit = new List<PLimitGoods>();

        public void read(MemoryStream msdata)
        {
            page = proto_util.readUByte(msdata);
            PLimitGoods.readLoop(msdata, limit);
        }
    }
}
