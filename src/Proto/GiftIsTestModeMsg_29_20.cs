using System.IO;

namespace Proto
{
    /// <summary>Whether the server runs its test (29.20), with the payback of what was paid in it.</summary>
    public class GiftIsTestModeMsg_29_20
    {
        public bool status;

        public void read(MemoryStream msdata)
        {
            status = proto_util.readBool(msdata);
        }
    }
}
