using System.IO;
using com.game;
using com.game.module.test;
using Proto;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The pet's requests to the server.
    /// </summary>
    public class TrumpControl : BaseControl<TrumpControl>
    {
        /// <summary>Tells the server the active pet's HP (38.18).</summary>
        public void SendHpChange(uint hp)
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_18(stream, hp);
            AppNet.gameNet.send(stream, 38, 18);
        }

        /// <summary>Tells the server the pet petId came back to life (38.19).</summary>
        public void PetRelive(uint petId)
        {
            MemoryStream stream = new MemoryStream();
            Module_38.write_38_19(stream, petId);
            AppNet.gameNet.send(stream, 38, 19);
        }
    }
}
