using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>
    /// The reply to 3.20: code 0 and the player as others see him (his role, fight value, guild and
    /// the equipment he wears, in the form of a ranking row), or the error code alone.
    /// </summary>
    public class RoleOtherInfoMsg_3_20
    {
        public byte code;
        public PRank info = new PRank();

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            if (code == 0)
            {
                info.read(msdata);
            }
        }
    }
}
