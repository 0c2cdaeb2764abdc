using System.Collections.Generic;
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The investment plan (33.1): each day of it as a pair, the day's id (key) and its state (val:
    /// 0 not reached yet, 1 its reward to take, 2 taken).
    /// </summary>
    public class InvestPlanInfoMsg_33_1
    {
        public List<PKeyValue> days = new List<PKeyValue>();

        public void read(MemoryStream msdata)
        {
            PKeyValue.readLoop(msdata, days);
        }
    }
}
