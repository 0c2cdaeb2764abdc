using System.IO;

namespace Proto
{
    /// <summary>A roulette spun (29.36): code 0 when done, then the roulette and the goods won, how many.</summary>
    public class GiftLuckyRouletteOpenMsg_29_36
    {
        public ushort code;
        public uint id;
        public uint goodsid;
        public uint num;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUShort(msdata);
            if (code != 0)
            {
                return;
            }
            id = proto_util.readUInt(msdata);
            goodsid = proto_util.readUInt(msdata);
            num = proto_util.readUInt(msdata);
        }
    }
}
