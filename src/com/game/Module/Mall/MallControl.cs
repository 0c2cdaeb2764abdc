/*
 * Registers the mall's network reply handlers and turns each reply into a MallMode update or an
 * error popup. It also holds the senders for the first-purchase info and reward requests. Views
 * call these senders, and the answers come back through Fun_29_9 and Fun_29_10 to MallMode, which
 * notifies its listeners.
 */
using System.IO;
using com.game.data;
using com.game.Public.Message;
using com.game.utils;
using com.game.module.test;
using Proto;
using com.net.interfaces;
using Assets.Plugins.Payment;
using com.game;
using Com.Game.Module.Waiting;
using Com.Game.Module.CommonNewItemsAlert;
using com.game.vo;
using Assets.Plugins.SDKManager;
using static Main;
using LitJson;

namespace com.game.module.Mall
{
    public class MallControl : BaseControl<MallControl>
    {

        /// <summary>
        /// Each string key routes one server reply to the handler named next to it. Registering the
        /// handlers also starts the first data requests, so the limit-info and goods-code replies
        /// have handlers in place before they arrive.
        /// </summary>
        protected override void NetListener()
        {
            AppNet.main.addCMD("11523", Fun_45_3);
            AppNet.main.addCMD("11525", Fun_45_5);
            AppNet.main.addCMD("3841", Fun_15_1);
            AppNet.main.addCMD("3842", Fun_15_2);
            AppNet.main.addCMD("7433", Fun_29_9);
            AppNet.main.addCMD("7434", Fun_29_10);

            AppNet.main.addCMD("11551", Fun_45_31);

            // force bypasses the page-1 cooldown. The call also opens the waiting overlay, which
            // Fun_15_2 closes.
            MallMode.Instance.ApplyLimitInfo(1,true);
            MallMode.Instance.ApplyGoodsCode();
        }

        public void Fun_15_1(INetData data)
        {
            MallBuyGoodsMsg_15_1 msg = new MallBuyGoodsMsg_15_1();

            msg.read(data.GetMemoryStream());


            // Only a zero code updates stock and shows the granted items. Any other code only
            // shows the error text.
            if (msg.code == 0)
            {
                MallMode.Instance.updateBuyGoods(msg);
            }
            else
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        public void Fun_15_2(INetData data)
        {
            MallLimitInfoMsg_15_2 msg = new MallLimitInfoMsg_15_2();

            msg.read(data.GetMemoryStream());
            // Closes the waiting overlay that the request opened, also when no offer screen is open.
            WaitingView.Instance.CloseView();
            MallMode.Instance.updateLimitInfo(msg);
        }

        public void Fun_45_3(INetData data)
        {
            Proto.PayPayGoodsInfoMsg_45_3 msg = new PayPayGoodsInfoMsg_45_3();

            msg.read(data.GetMemoryStream());

            MallMode.Instance.updatePayInfo(msg);
        }

        public void Fun_45_5(INetData data)
        {
            Proto.PayPayCodeMsg_45_5 msg = new PayPayCodeMsg_45_5();

            msg.read(data.GetMemoryStream());

            MallMode.Instance.updateGoodsCode(msg.info);
        }

        public void Fun_45_31(INetData data)
        {
            Proto.PayGpPayMsg_45_31 msg = new PayGpPayMsg_45_31();

            msg.read(data.GetMemoryStream());

            // A non-zero code shows the error. The SDK still always receives feedback, with the
            // product id and the code as a string, whatever the code was.
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
            }
          
            JsonData jd = new JsonData();
            jd["productId"] = msg.productId;
            jd["code"] = msg.code.ToString();
            MySDKManager.PayFeedback(JsonMapper.ToJson(jd));
        }

        public void Fun_29_9(INetData data)
        {
            GiftFirstPayInfoMsg_29_9 msg = new GiftFirstPayInfoMsg_29_9();

            msg.read(data.GetMemoryStream());

            MallMode.Instance.updateFirstPayInfo(msg.type);
        }

        public void Fun_29_10(INetData data)
        {
            GiftGetFirstPayMsg_29_10 msg = new GiftGetFirstPayMsg_29_10();

            msg.read(data.GetMemoryStream());

            // Closes the overlay that FirstPayView opened when the reward was claimed. This
            // happens before the code check, so it closes on failure too.
            WaitingView.Instance.CloseView();

            if (msg.code == 0)
            {
                MallMode.Instance.FirstPayRewardSucc();
            }
            else 
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        public void OpenView()
        {
            MallMainView.Instance.OpenView();
        }

        /// <summary>
        /// The reply is handled by Fun_29_9, which stores the status byte in MallMode.
        /// </summary>
        public void RequestFirstPayInfo() 
        {
            MemoryStream stream = new MemoryStream();
            Module_29.write_29_9(stream);
            AppNet.gameNet.send(stream, 29, 9);

        }

        public void GetFirstPayReward() 
        {
            MemoryStream stream = new MemoryStream();
            Module_29.write_29_10(stream);
            AppNet.gameNet.send(stream, 29, 10);
        }
    }
}
