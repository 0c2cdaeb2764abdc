using System.IO;
using com.game;
using com.game.module.test;
using Proto;

namespace Com.Game.Module.Medal
{
    /// <summary>
    /// The network side of the medals (module 37). AppFacde asks the player's medals once he is in
    /// the world; nothing in this build reads the answer yet.
    /// </summary>
    public class MedalControl : BaseControl<MedalControl>
    {
        /// <summary>Asks the player's medals (37.1).</summary>
        public void RequestMedalInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_37.write_37_1(stream);
            AppNet.gameNet.send(stream, 37, 1);
        }
    }
}
