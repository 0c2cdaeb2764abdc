using System.IO;

namespace Proto
{
    /// <summary>
    /// TianGong requests: the slots, setting a pet in a slot, taking it out, feeding pills.
    /// </summary>
    public class Module_44
    {
        public static void write_44_1(MemoryStream msdata)
        {
        }

        /// <summary>Sets the pet trumpId (unique id) in slot id.</summary>
        public static void write_44_2(MemoryStream msdata, byte id, uint trumpId)
        {
            proto_util.writeUByte(msdata, id);
            proto_util.writeUInt(msdata, trumpId);
        }

        /// <summary>Takes the pet out of slot id.</summary>
        public static void write_44_3(MemoryStream msdata, byte id)
        {
            proto_util.writeUByte(msdata, id);
        }

        /// <summary>Feeds count pills goodsId to slot id.</summary>
        public static void write_44_4(MemoryStream msdata, byte id, uint goodsId, uint count)
        {
            proto_util.writeUByte(msdata, id);
            proto_util.writeUInt(msdata, goodsId);
            proto_util.writeUInt(msdata, count);
        }
    }
}
