using com.game;
using com.game.module.test;
using com.net.interfaces;
using Proto;

namespace Com.Game.Module.LuckDraw
{
    /// <summary>The network side of the treasure house's draws (module 23): their info (23.1) into LuckDrawMode.</summary>
    public class LuckDrawControl : BaseControl<LuckDrawControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("5889", Fun_23_1);
        }

        private void Fun_23_1(INetData data)
        {
            LuckDrawInfoMsg_23_1 msg = new LuckDrawInfoMsg_23_1();
            msg.read(data.GetMemoryStream());
            Singleton<LuckDrawMode>.Instance.UpdateInfo(msg.freeTimes);
        }
    }
}
