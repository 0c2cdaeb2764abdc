using System.IO;

namespace Proto
{
    /// <summary>
    /// The five-element trial's energy (0 to 200; a double reward spends it).
    /// </summary>
    public class DungeonEnergyInfoMsg_8_40
    {
        public byte energy;

        public void read(MemoryStream msdata)
        {
            energy = proto_util.readUByte(msdata);
        }
    }
}
