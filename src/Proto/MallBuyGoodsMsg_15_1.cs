using System.IO;

namespace Proto
{
    /// <summary>A limited offer bought (15.1): code 0 when done, then the page, the offer's id and how many.</summary>
    public class MallBuyGoodsMsg_15_1
    {
        public ushort code;
        public byte page;
        public uint id;
        public uint num;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUShort(msdata);
            if (code != 0)
            {
                return;
            }
            page = proto_util.readUByte(msdata);
            id = proto_util.readUInt(msdata);
            num = proto_util.readUInt(msdata);
        }
    }
}
