using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The answer to setting a pet in a slot (44.2): code 0 when done, then the slot after it.
    /// </summary>
    public class TianGongInlayMsg_44_2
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
