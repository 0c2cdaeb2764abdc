using com.game;
using com.game.module.test;
using com.game.vo;
using com.net.interfaces;
using Proto;

namespace Assets.Scripts.com.game.module.VIP
{
    /// <summary>
    /// The network side of the VIP levels (module 32), created at the start by AppFacde: the
    /// player's VIP level and exp (32.1, sent by the server after the login and on a change) go to
    /// the player and to VIPModel, whose views repaint on code 1.
    /// </summary>
    public class VIPControl : BaseControl<VIPControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("8193", Fun_32_1);
        }

        private void Fun_32_1(INetData data)
        {
            VipInfoMsg_32_1 msg = new VipInfoMsg_32_1();
            msg.read(data.GetMemoryStream());
            MeVo.instance.vip = msg.vip;
            VIPModel.Instance.vipLevel = msg.vip;
            VIPModel.Instance.exp = msg.exp;
            VIPModel.Instance.DataUpdate(1);
        }
    }
}
