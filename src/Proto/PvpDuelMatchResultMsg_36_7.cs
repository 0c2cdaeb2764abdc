using System.IO;

namespace Proto
{
    /// <summary>
    /// An opponent was found: its job and name.
    /// </summary>
    public class PvpDuelMatchResultMsg_36_7
    {
        public byte job;
        public string name;

        public void read(MemoryStream msdata)
        {
            job = proto_util.readUByte(msdata);
            name = proto_util.readString(msdata);
        }
    }
}
