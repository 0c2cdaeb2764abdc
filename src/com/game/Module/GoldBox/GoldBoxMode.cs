using System.Collections.Generic;
using System.IO;
using com.game;
using com.game.module.test;
using Proto;

namespace Com.Game.Module.GoldBox
{
    /// <summary>
    /// Buying gold with diamonds: the buys made today and those left, the diamonds one buy costs
    /// and the gold it gives, the cost of a batch (UPDATE_INFO), and the crits of the last buy
    /// (UPDATE_CRIT).
    /// </summary>
    public class GoldBoxMode : BaseMode<GoldBoxMode>
    {
        public const int UPDATE_INFO = 1;
        public const int UPDATE_CRIT = 2;

        /// <summary>A buy of one, or of a batch.</summary>
        public const byte BUY_ONE = 1;
        public const byte BUY_BATCH = 2;

        public ushort times;
        public ushort remainTimes;
        public uint diam;
        public uint gold;
        public uint batchDiam;

        private List<byte> goldCritList = new List<byte>();

        public List<byte> GoldCritList
        {
            get { return goldCritList; }
            set
            {
                goldCritList = value;
                DataUpdate(UPDATE_CRIT);
            }
        }

        public void SetGoldBuyInfo(ushort times, ushort remainTimes, uint diam, uint gold, uint batchDiam)
        {
            this.times = times;
            this.remainTimes = remainTimes;
            this.diam = diam;
            this.gold = gold;
            this.batchDiam = batchDiam;
            DataUpdate(UPDATE_INFO);
        }

        public void ApplyGoldBuyInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_3.write_3_42(stream);
            AppNet.gameNet.send(stream, 3, 42);
        }

        public void ApplyBuyGold(byte type)
        {
            MemoryStream stream = new MemoryStream();
            Module_3.write_3_43(stream, type);
            AppNet.gameNet.send(stream, 3, 43);
        }
    }
}
