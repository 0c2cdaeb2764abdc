using System.IO;
using com.game;
using com.game.module.test;
using com.game.Public.Message;
using Com.Game.Module.Waiting;
using com.net.interfaces;
using Proto;

namespace Assets.Scripts.com.game.module.Alchemy
{
    /// <summary>
    /// The forge's network side, on a worn piece by its instance id: enhance it n times (14.1),
    /// upgrade it into its next piece (14.2), raise its quality tier (14.6) and ask the bonus to
    /// its enhance success rate (14.7). Each answer closes the waiting overlay; a refusal shows its
    /// error, a success redraws the forge (the piece, the bag and the gold come in their own
    /// replies first).
    /// </summary>
    public class AlchemyControl : BaseControl<AlchemyControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("3585", Fun_14_1);
            AppNet.main.addCMD("3586", Fun_14_2);
            AppNet.main.addCMD("3590", Fun_14_6);
            AppNet.main.addCMD("3591", Fun_14_7);
        }

        public void startStren(uint id, byte n)
        {
            MemoryStream stream = new MemoryStream();
            Module_14.write_14_1(stream, id, n);
            AppNet.gameNet.send(stream, 14, 1);
        }

        public void equipUpgrade(uint id)
        {
            MemoryStream stream = new MemoryStream();
            Module_14.write_14_2(stream, id);
            AppNet.gameNet.send(stream, 14, 2);
        }

        public void equipColor(uint id)
        {
            MemoryStream stream = new MemoryStream();
            Module_14.write_14_6(stream, id);
            AppNet.gameNet.send(stream, 14, 6);
        }

        public void getStrenSuccessRate(uint id)
        {
            MemoryStream stream = new MemoryStream();
            Module_14.write_14_7(stream, id);
            AppNet.gameNet.send(stream, 14, 7);
        }

        private void Fun_14_1(INetData data)
        {
            EquipStrenMsg_14_1 msg = new EquipStrenMsg_14_1();
            msg.read(data.GetMemoryStream());
            equipChanged(msg.code, msg.id);
        }

        private void Fun_14_2(INetData data)
        {
            EquipUpgradeMsg_14_2 msg = new EquipUpgradeMsg_14_2();
            msg.read(data.GetMemoryStream());
            equipChanged(msg.code, msg.id);
        }

        private void Fun_14_6(INetData data)
        {
            EquipColorMsg_14_6 msg = new EquipColorMsg_14_6();
            msg.read(data.GetMemoryStream());
            equipChanged(msg.code, msg.id);
        }

        private void Fun_14_7(INetData data)
        {
            EquipStrenRateMsg_14_7 msg = new EquipStrenRateMsg_14_7();
            msg.read(data.GetMemoryStream());
            Singleton<AlchemyView>.Instance.updateAlchemyEquipSuccessRate(msg.id, msg.rate);
        }

        private void equipChanged(byte code, uint id)
        {
            Singleton<WaitingView>.Instance.CloseView();
            if (code != 0)
            {
                ErrorCodeManager.ShowError(code);
                return;
            }
            Singleton<AlchemyView>.Instance.updateAlchemyEquip(id);
            Singleton<AlchemyView>.Instance.AddAlchemyEquipEffect();
        }
    }
}
