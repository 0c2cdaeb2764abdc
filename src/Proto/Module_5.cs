using System.IO;

namespace Proto
{
    /// <summary>
    /// Bag requests.
    /// </summary>
    public class Module_5
    {
        /// <summary>Combine: make count of goods goodsId from its pieces.</summary>
        public static void write_5_3(MemoryStream msdata, uint goodsId, uint count)
        {
            proto_util.writeUInt(msdata, goodsId);
            proto_util.writeUInt(msdata, count);
        }

        /// <summary>Sell count of the bag stack with instance id id.</summary>
        public static void write_5_5(MemoryStream msdata, uint id, ushort count)
        {
            proto_util.writeUInt(msdata, id);
            proto_util.writeUShort(msdata, count);
        }
    }
}
