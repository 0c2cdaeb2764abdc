using System.IO;

namespace Proto
{
    /// <summary>
    /// The adventures were reset (code 0): the price of the next reset.
    /// </summary>
    public class AdventureResetMsg_40_4
    {
        public byte code;
        public uint price;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            if (code != 0)
            {
                return;
            }
            price = proto_util.readUInt(msdata);
        }
    }
}
