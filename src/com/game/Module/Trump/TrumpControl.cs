using System.IO;
using com.game;
using com.game.module.test;
using com.net.interfaces;
using Proto;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The pets' requests to the server, and its pet list (38.1) for TrumpMode.
    /// </summary>
    public class TrumpControl : BaseControl<TrumpControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("9729", Fun_38_1);
        }

        private void Fun_38_1(INetData data)
        {
            TrumpListMsg_38_1 msg = new TrumpListMsg_38_1();
            msg.read(data.GetMemoryStream());
            Singleton<TrumpMode>.Instance.SetTrumpList(msg.trumpList);
        }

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
