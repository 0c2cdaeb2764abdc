using com.game;
using com.game.module.test;
using com.net.interfaces;
using Proto;

namespace Com.Game.Module.Guild
{
    /// <summary>
    /// The guild's replies: the pets its members rent out (43.1) for GuildMode.
    /// </summary>
    public class GuildControl : BaseControl<GuildControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("11009", Fun_43_1);
        }

        private void Fun_43_1(INetData data)
        {
            GuildAllRentMsg_43_1 msg = new GuildAllRentMsg_43_1();
            msg.read(data.GetMemoryStream());
            Singleton<GuildMode>.Instance.SetAllRents(msg.rentList);
        }
    }
}
