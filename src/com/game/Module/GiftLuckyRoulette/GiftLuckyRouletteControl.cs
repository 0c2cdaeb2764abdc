/*
 * Passes the lucky roulette's server replies to GiftLuckyRouletteMode and sends its spin request.
 * NetListener ties each reply to a handler by its command key. A spin sent by SendOpenRoulette
 * comes back through Fun_29_36.
 */
using System.IO;
using com.game.module.test;
using com.game.Public.Message;
using com.net.interfaces;
using Proto;

namespace com.game.module.GiftLuckyRoulette
{
    /// <summary>The lucky roulette's replies (29.35 those running, 29.36 a spin, 29.37 the latest wins) and its spin request.</summary>
    public class GiftLuckyRouletteControl : BaseControl<GiftLuckyRouletteControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("7459", Fun_29_35);
            AppNet.main.addCMD("7460", Fun_29_36);
            AppNet.main.addCMD("7461", Fun_29_37);
        }

        public void SendOpenRoulette(uint id)
        {
            MemoryStream stream = new MemoryStream();
            // The request carries only id.
            Module_29.write_29_36(stream, id);
            AppNet.gameNet.send(stream, 29, 36);
        }

        private void Fun_29_35(INetData data)
        {
            GiftLuckyRouletteInfoMsg_29_35 msg = new GiftLuckyRouletteInfoMsg_29_35();
            msg.read(data.GetMemoryStream());
            GiftLuckyRouletteMode.Instance.UpdateInfo(msg.list);
        }

        private void Fun_29_36(INetData data)
        {
            GiftLuckyRouletteOpenMsg_29_36 msg = new GiftLuckyRouletteOpenMsg_29_36();
            msg.read(data.GetMemoryStream());
            // A code of 0 means success and updates the mode; any other code only shows its error
            // and leaves the mode unchanged.
            if (msg.code == 0)
            {
                GiftLuckyRouletteMode.Instance.UpdateOpen(msg);
            }
            else
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        private void Fun_29_37(INetData data)
        {
            GiftLuckyRouletteLogMsg_29_37 msg = new GiftLuckyRouletteLogMsg_29_37();
            msg.read(data.GetMemoryStream());
            // Unlike 29.35, which passes only its list, this handler passes the whole message to
            // the mode.
            GiftLuckyRouletteMode.Instance.UpdateLog(msg);
        }
    }
}
