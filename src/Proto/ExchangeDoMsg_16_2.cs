using System.IO;

namespace Proto
{
    /// <summary>An exchange done (16.2): code 0 when done.</summary>
    public class ExchangeDoMsg_16_2
    {
        public ushort code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUShort(msdata);
        }
    }
}
