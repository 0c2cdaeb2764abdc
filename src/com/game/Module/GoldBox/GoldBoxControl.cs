/*
 * Registers handlers for server commands 810 and 811 and passes their decoded replies into the
 * GoldBoxMode singleton. The 810 reply carries buy counts and prices, which go straight to
 * SetGoldBuyInfo. The 811 reply is a buy result: its crit list is stored only when code is zero,
 * and any other code is passed to the error display.
 */
using com.game;
using com.game.module.test;
using com.net.interfaces;
using com.game.Public.Message;
using Proto;

namespace Com.Game.Module.GoldBox
{
    public class GoldBoxControl : BaseControl<GoldBoxControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("810", Fun_3_42);
            AppNet.main.addCMD("811", Fun_3_43);
        }

        private void Fun_3_42(INetData data)
        {
            RoleGoldBuyInfoMsg_3_42 proto = new RoleGoldBuyInfoMsg_3_42();
            proto.read(data.GetMemoryStream());
            Singleton<GoldBoxMode>.Instance.SetGoldBuyInfo(proto.times, proto.remainTimes, proto.diam, proto.gold, proto.batchDiam);
        }

        private void Fun_3_43(INetData data)
        {
            RoleGoldBuyMsg_3_43 proto = new RoleGoldBuyMsg_3_43();
            proto.read(data.GetMemoryStream());
            if (proto.code == 0)
            {
                Singleton<GoldBoxMode>.Instance.GoldCritList = proto.critList;
            }
            else
            {
                ErrorCodeManager.ShowError(proto.code);
            }
        }
    }
}
