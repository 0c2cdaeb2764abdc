using System.Collections.Generic;
using System.IO;

namespace Proto
{
    /// <summary>
    /// The player's payments (45.3): the amounts already bought once (their first-time bonus is
    /// spent) and the days left on the month card.
    /// </summary>
    public class PayPayGoodsInfoMsg_45_3
    {
        public List<uint> moneyList = new List<uint>();
        public ushort monthCardDays;

        public void read(MemoryStream msdata)
        {
            proto_util.readLoopUInt(msdata, moneyList);
            monthCardDays = proto_util.readUShort(msdata);
        }
    }
}
