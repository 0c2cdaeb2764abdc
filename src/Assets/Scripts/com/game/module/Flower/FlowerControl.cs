using com.game;
using com.game.module.test;
using com.net.interfaces;
using Proto;

namespace Assets.Scripts.com.game.module.Flower
{
    /// <summary>The network side of the flowers (module 17): flowers sent to the player (17.1) into FlowerMode.</summary>
    public class FlowerControl : BaseControl<FlowerControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("4353", Fun_17_1);
        }

        private void Fun_17_1(INetData data)
        {
            FlowerReceiveMsg_17_1 msg = new FlowerReceiveMsg_17_1();
            msg.read(data.GetMemoryStream());
            Singleton<FlowerMode>.Instance.AddReceived(msg);
        }
    }
}
