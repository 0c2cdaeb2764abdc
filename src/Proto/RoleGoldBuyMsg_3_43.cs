using System.Collections.Generic;
using System.IO;

namespace Proto
{
    /// <summary>Gold bought (3.43): code 0 when done, then each buy's crit (the gold it gave, times).</summary>
    public class RoleGoldBuyMsg_3_43
    {
        public ushort code;
        public List<byte> critList = new List<byte>();

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUShort(msdata);
            if (code != 0)
            {
                return;
            }
            proto_util.readLoopUByte(msdata, critList);
        }
    }
}
