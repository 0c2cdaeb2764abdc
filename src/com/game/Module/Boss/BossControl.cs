using com.game;
using com.game.module.map;
using com.game.module.test;
using com.game.Public.Message;
using com.net.interfaces;
using Proto;

namespace Com.Game.Module.Boss
{
    /// <summary>
    /// The world boss's replies: its state (22.1, pushed by the server), the damage ranking (22.3)
    /// and a morale boost bought (22.4). EnterBossScene takes the player to the boss's map.
    /// </summary>
    public class BossControl : BaseControl<BossControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("5633", Fun_22_1);
            AppNet.main.addCMD("5635", Fun_22_3);
            AppNet.main.addCMD("5636", Fun_22_4);
        }

        private void Fun_22_1(INetData data)
        {
            WorldBossInfoMsg_22_1 msg = new WorldBossInfoMsg_22_1();
            msg.read(data.GetMemoryStream());
            Singleton<BossMode>.Instance.UpdateInfo(msg);
        }

        private void Fun_22_3(INetData data)
        {
            WorldBossTopRankMsg_22_3 msg = new WorldBossTopRankMsg_22_3();
            msg.read(data.GetMemoryStream());
            Singleton<BossMode>.Instance.UpdateHurtRank(msg);
        }

        private void Fun_22_4(INetData data)
        {
            WorldBossGuwuMsg_22_4 msg = new WorldBossGuwuMsg_22_4();
            msg.read(data.GetMemoryStream());
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
                return;
            }
            Singleton<BossMode>.Instance.UpdateGuwu(msg.guwuCount);
        }

        /// <summary>Takes the player to the world boss's map (after the line-up is chosen).</summary>
        public void EnterBossScene()
        {
            Singleton<MapMode>.Instance.changeScene(Singleton<BossMode>.Instance.MapId);
        }
    }
}
