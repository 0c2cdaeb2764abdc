using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The answer to feeding pills to a slot (44.4): code 0 when done, then the slot after it.
    /// </summary>
    public class TianGongLevelUpMsg_44_4
    {
        public byte code;
        public PTianGong tiangong = new PTianGong();

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            tiangong.read(msdata);
        }
    }
}
