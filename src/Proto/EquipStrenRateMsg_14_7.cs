using System.IO;

namespace Proto
{
    /// <summary>
    /// The answer to 14.7: the bonus, in percent, added to the success rate of the next enhance
    /// of the worn piece id.
    /// </summary>
    public class EquipStrenRateMsg_14_7
    {
        public uint id;
        public uint rate;

        public void read(MemoryStream msdata)
        {
            id = proto_util.readUInt(msdata);
            rate = proto_util.readUInt(msdata);
        }
    }
}
