using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to awakening a wing (51.6): code 0 when the attempt was made, and whether it
    /// raised the awaken level (the new level comes in the wing info 51.2 first).
    /// </summary>
    public class WingAwakeMsg_51_6
    {
        public byte code;
        public bool isUp;

        public void read(MemoryStream msdata)
        {
            code = proto_util.readUByte(msdata);
            isUp = proto_util.readBool(msdata);
        }
    }
}
