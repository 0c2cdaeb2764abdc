using System.IO;

namespace Proto
{
    /// <summary>
    /// Wing requests.
    /// </summary>
    public class Module_51
    {
        /// <summary>Claim the starter wing: no fields.</summary>
        public static void write_51_1(MemoryStream msdata)
        {
        }

        /// <summary>The player's wings (the answer is WingInfoMsg_51_2): no fields.</summary>
        public static void write_51_2(MemoryStream msdata)
        {
        }

        /// <summary>Feed the wing's growth times times; isAutoBuy lets the server buy the goods it lacks.</summary>
        public static void write_51_3(MemoryStream msdata, byte times, bool isAutoBuy)
        {
            proto_util.writeUByte(msdata, times);
            proto_util.writeBool(msdata, isAutoBuy);
        }

        /// <summary>Level the wing on: no fields.</summary>
        public static void write_51_4(MemoryStream msdata)
        {
        }

        /// <summary>Wear wing id.</summary>
        public static void write_51_5(MemoryStream msdata, uint id)
        {
            proto_util.writeUInt(msdata, id);
        }

        /// <summary>Awaken wing id; isAutoBuy lets the server buy the goods it lacks.</summary>
        public static void write_51_6(MemoryStream msdata, uint id, bool isAutoBuy)
        {
            proto_util.writeUInt(msdata, id);
            proto_util.writeBool(msdata, isAutoBuy);
        }
    }
}
