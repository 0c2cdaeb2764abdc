/*
 * Sends the four TianGong requests and turns their replies into TianGongMode changes. Each request
 * writes its fields with Module_44 into a new stream and sends it as module 44 with its sub id,
 * and NetListener ties each reply command to its Fun_44_x handler. The slot list reply replaces
 * the mode's list. The inlay, remove and level-up replies share UpdateTianGong, which closes the
 * waiting view and then either shows the server's error or stores the slot. A successful level-up
 * reply also passes the slot on with UPDATE_LEVEL.
 */
using System.IO;
using com.game.module.test;
using com.game.Public.Message;
using com.net.interfaces;
using Com.Game.Module.Waiting;
using Proto;

namespace com.game.module.tiangong
{
    /// <summary>
    /// The TianGong requests (module 44) and their replies for TianGongMode: the slots (44.1), a
    /// pet set in a slot (44.2) or taken out (44.3), pills fed to a slot (44.4).
    /// </summary>
    public class TianGongControl : BaseControl<TianGongControl>
    {
        protected override void NetListener()
        {
            // Each command string is bound to the reply handler of the matching 44.x request, so
            // these bindings must be in place before any reply comes.
            AppNet.main.addCMD("11265", Fun_44_1);
            AppNet.main.addCMD("11266", Fun_44_2);
            AppNet.main.addCMD("11267", Fun_44_3);
            AppNet.main.addCMD("11268", Fun_44_4);
        }

        public void TiangongInfoReq()
        {
            MemoryStream stream = new MemoryStream();
            Module_44.write_44_1(stream);
            AppNet.gameNet.send(stream, 44, 1);
        }

        public void TiangongInlayTrump(byte id, uint trumpId)
        {
            MemoryStream stream = new MemoryStream();
            Module_44.write_44_2(stream, id, trumpId);
            AppNet.gameNet.send(stream, 44, 2);
        }

        public void TiangongRemoveTrump(byte id)
        {
            MemoryStream stream = new MemoryStream();
            Module_44.write_44_3(stream, id);
            AppNet.gameNet.send(stream, 44, 3);
        }

        public void TiangongLevelUpReq(byte id, uint goodsId, uint count)
        {
            MemoryStream stream = new MemoryStream();
            Module_44.write_44_4(stream, id, goodsId, count);
            AppNet.gameNet.send(stream, 44, 4);
        }

        private void Fun_44_1(INetData data)
        {
            TianGongInfoMsg_44_1 msg = new TianGongInfoMsg_44_1();
            msg.read(data.GetMemoryStream());
            Singleton<TianGongMode>.Instance.SetTianGongList(msg.list);
        }

        private void Fun_44_2(INetData data)
        {
            TianGongInlayMsg_44_2 msg = new TianGongInlayMsg_44_2();
            msg.read(data.GetMemoryStream());
            UpdateTianGong(msg.code, msg.tiangong);
        }

        private void Fun_44_3(INetData data)
        {
            TianGongRemoveMsg_44_3 msg = new TianGongRemoveMsg_44_3();
            msg.read(data.GetMemoryStream());
            UpdateTianGong(msg.code, msg.tiangong);
        }

        private void Fun_44_4(INetData data)
        {
            TianGongLevelUpMsg_44_4 msg = new TianGongLevelUpMsg_44_4();
            msg.read(data.GetMemoryStream());
            // The mode's UpdateTianGong always returns a slot, so vo is null only when the server
            // refused. UPDATE_LEVEL then follows the UPDATE_SLOT that the mode has already raised.
            TianGongItemVO vo = UpdateTianGong(msg.code, msg.tiangong);
            if (vo != null)
            {
                Singleton<TianGongMode>.Instance.DataUpdateWithParam(TianGongMode.UPDATE_LEVEL, vo);
            }
        }

        /// <summary>The answer to a request on a slot: the error, or the slot's new data (returned).</summary>
        private TianGongItemVO UpdateTianGong(byte code, PCustomDataType.PTianGong tiangong)
        {
            // The waiting view is closed before the code is checked, so it goes away on success
            // and on error alike; a nonzero code leaves the mode untouched.
            Singleton<WaitingView>.Instance.CloseView();
            if (code != 0)
            {
                ErrorCodeManager.ShowError(code);
                return null;
            }
            return Singleton<TianGongMode>.Instance.UpdateTianGong(tiangong);
        }
    }
}
