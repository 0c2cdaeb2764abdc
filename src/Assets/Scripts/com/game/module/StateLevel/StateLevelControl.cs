using System.IO;
using com.game;
using com.game.module.test;
using Proto;

namespace Assets.Scripts.com.game.module.StateLevel
{
    /// <summary>
    /// The network side of the state level (module 39). AppFacde asks its info once the player is in
    /// the world; nothing in this build reads the answer yet.
    /// </summary>
    public class StateLevelControl : BaseControl<StateLevelControl>
    {
        /// <summary>Asks the player's state level (39.1).</summary>
        public void requestLevelInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_39.write_39_1(stream);
            AppNet.gameNet.send(stream, 39, 1);
        }
    }
}
