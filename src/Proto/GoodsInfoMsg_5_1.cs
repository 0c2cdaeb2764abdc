using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// Goods of the bag that are new or changed, each whole; a count of 0 means the stack is gone.
    /// </summary>
    public class GoodsInfoMsg_5_1
    {
        public List<PGoods> goodsList = new List<PGoods>();

        public void read(MemoryStream msdata)
        {
            PGoods.readLoop(msdata, goodsList);
        }
    }
}
