using System.IO;
using com.game;
using com.game.module.test;
using com.game.Public.Message;
using com.net.interfaces;
using Proto;

namespace Assets.Scripts.com.game.module.Alchemy.Polish
{
    /// <summary>
    /// The runes' network side, on a worn piece by its instance id: set a rune of the bag into it
    /// by the rune's instance id (14.21), take one out by the rune's item id (14.22), upgrade one
    /// in it into targetId (14.23). Each answer is a code: a refusal shows its error, a success
    /// redraws the rune panel (the piece's runes and the bag come in their own replies first).
    /// </summary>
    public class RuneControl : BaseControl<RuneControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("3605", Fun_14_21);
            AppNet.main.addCMD("3606", Fun_14_22);
            AppNet.main.addCMD("3607", Fun_14_23);
        }

        public void request14_21(uint equipId, uint runeId)
        {
            MemoryStream stream = new MemoryStream();
            Module_14.write_14_21(stream, equipId, runeId);
            AppNet.gameNet.send(stream, 14, 21);
        }

        public void request14_22(uint equipId, uint runeId)
        {
            MemoryStream stream = new MemoryStream();
            Module_14.write_14_22(stream, equipId, runeId);
            AppNet.gameNet.send(stream, 14, 22);
        }

        public void request14_23(uint equipId, uint runeId, uint targetId)
        {
            MemoryStream stream = new MemoryStream();
            Module_14.write_14_23(stream, equipId, runeId, targetId);
            AppNet.gameNet.send(stream, 14, 23);
        }

        private void Fun_14_21(INetData data)
        {
            EquipRuneInlayMsg_14_21 msg = new EquipRuneInlayMsg_14_21();
            msg.read(data.GetMemoryStream());
            runeChanged(msg.code);
        }

        private void Fun_14_22(INetData data)
        {
            EquipRuneRemoveMsg_14_22 msg = new EquipRuneRemoveMsg_14_22();
            msg.read(data.GetMemoryStream());
            runeChanged(msg.code);
        }

        private void Fun_14_23(INetData data)
        {
            EquipRuneUpMsg_14_23 msg = new EquipRuneUpMsg_14_23();
            msg.read(data.GetMemoryStream());
            runeChanged(msg.code);
        }

        private void runeChanged(byte code)
        {
            if (code != 0)
            {
                ErrorCodeManager.ShowError(code);
                return;
            }
            Singleton<RuneMode>.Instance.runeChanged();
        }
    }
}
