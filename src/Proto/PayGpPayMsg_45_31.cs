using System.IO;

namespace Proto
{
    /// <summary>The server's check of a Google receipt (45.31): code 0 when good, and the product id.</summary>
    public class PayGpPayMsg_45_31
    {
        public ushort code;
        public string productId;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUShort(msdata);
            productId = proto_util.readString(msdata);
        }
    }
}
