using System.IO;
using com.game;
using com.game.module.test;
using Proto;

namespace Com.Game.Module.LuckDraw
{
    /// <summary>
    /// The treasure house's lucky draws: the free draws left today, as the server last told them
    /// (23.1). Its red dot shows while one is left.
    /// </summary>
    public class LuckDrawMode : BaseMode<LuckDrawMode>
    {
        /// <summary>The DataUpdate code of new draw info.</summary>
        public const int UPDATE_INFO = 1;

        public byte freeTimes;

        /// <summary>Asks the draws' info (23.1), whose answer lights the red dot.</summary>
        public void StartTips()
        {
            MemoryStream stream = new MemoryStream();
            Module_23.write_23_1(stream);
            AppNet.gameNet.send(stream, 23, 1);
        }

        public void UpdateInfo(byte free)
        {
            freeTimes = free;
            DataUpdate(UPDATE_INFO);
        }

        public override bool ShowTips
        {
            get { return freeTimes > 0; }
        }
    }
}
