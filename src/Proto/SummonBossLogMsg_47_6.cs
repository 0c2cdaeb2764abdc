using System.Collections.Generic;
using PCustomDataType;
using System.IO;

namespace Proto
{
    /// <summary>
    /// Who summoned the bosses of a type (1 weapon, 2 costume), and what they got.
    /// </summary>
    public class SummonBossLogMsg_47_6
    {
        public byte type;
        public List<PSummonLog> list = new List<PSummonLog>();

        public void read(MemoryStream msdata)
        {
            type = proto_util.readUByte(msdata);
            PSummonLog.readLoop(msdata, list);
        }
    }
}
