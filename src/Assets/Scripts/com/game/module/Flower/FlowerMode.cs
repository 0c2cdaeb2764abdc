using System.Collections.Generic;
using com.game.module.test;
using Proto;

namespace Assets.Scripts.com.game.module.Flower
{
    /// <summary>
    /// The flowers other players sent the player that he has not seen yet; the main UI's flower
    /// notice shows while there are some.
    /// </summary>
    public class FlowerMode : BaseMode<FlowerMode>
    {
        /// <summary>The DataUpdate code of a change of the flowers received.</summary>
        public const int UPDATE_RECEIVED = 1;

        public readonly List<FlowerReceiveMsg_17_1> received = new List<FlowerReceiveMsg_17_1>();

        public bool ShowMainViewTips
        {
            get { return received.Count > 0; }
        }

        public void AddReceived(FlowerReceiveMsg_17_1 flowers)
        {
            received.Add(flowers);
            DataUpdate(UPDATE_RECEIVED);
        }

        /// <summary>The player has seen the flowers received.</summary>
        public void ClearReceived()
        {
            received.Clear();
            DataUpdate(UPDATE_RECEIVED);
        }
    }
}
