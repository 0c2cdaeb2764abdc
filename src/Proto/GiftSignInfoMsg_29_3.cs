using System.IO;

namespace Proto
{
    /// <summary>
    /// The month's sign-in (29.3): the days signed (times) and today's state (status): 2 today is
    /// still to sign, 1 signed with a VIP extra still to claim, 3 done.
    /// </summary>
    public class GiftSignInfoMsg_29_3
    {
        public byte times;
        public byte status;

        public void read(MemoryStream msdata)
        {
            times = proto_util.readUByte(msdata);
            status = proto_util.readUByte(msdata);
        }
    }
}
