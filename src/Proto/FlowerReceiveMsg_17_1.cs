using System.IO;

namespace Proto
{
    /// <summary>Flowers sent to the player (17.1, pushed by the server): who sent them and how many.</summary>
    public class FlowerReceiveMsg_17_1
    {
        public string name = string.Empty;
        public uint count;

        public void read(MemoryStream msdata)
        {
            name = proto_util.readString(msdata);
            count = proto_util.readUInt(msdata);
        }
    }
}
