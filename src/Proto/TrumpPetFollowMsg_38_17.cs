using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to choosing the pet that follows the player (38.17): code 0 when done.
    /// </summary>
    public class TrumpPetFollowMsg_38_17
    {
        public byte code;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
        }
    }
}
