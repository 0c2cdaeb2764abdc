using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The answer to taking a pet out of a slot (44.3): code 0 when done, then the slot after it.
    /// </summary>
    public class TianGongRemoveMsg_44_3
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
