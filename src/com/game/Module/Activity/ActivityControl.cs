/*
 * Registers handlers for the gift responses of module 29 and turns each payload into the matching
 * message object before passing it to the ActivityMode singleton. Info responses only store data.
 * Claim responses (29-1, 29-6, 29-8) first close the WaitingView that ActivityItem opens when it
 * sends a claim, then apply the result or show the error code. The test-mode response writes its
 * flag straight onto the mode.
 */
using com.game;
using com.game.module.test;
using Proto;
using com.net.interfaces;
using com.game.Public.Message;
using Com.Game.Module.Waiting;

namespace Com.Game.Module.Activity
{
    public class ActivityControl : BaseControl<ActivityControl>
    {

        #region 网络
        /// <summary>
        /// Binds each string command key to the handler named after its module and sub number. This
        /// class does not handle a response whose key is not listed here.
        /// </summary>
        protected override void NetListener()
        {
            AppNet.main.addCMD("7424", Fun_29_0);
            AppNet.main.addCMD("7425", Fun_29_1);
			AppNet.main.addCMD("7429", Fun_29_5);
			AppNet.main.addCMD("7430", Fun_29_6);
			AppNet.main.addCMD("7431", Fun_29_7);
			AppNet.main.addCMD("7432", Fun_29_8);
			AppNet.main.addCMD("7444", Fun_29_20);
			AppNet.main.addCMD("7441", Fun_29_17);
        }

        private void Fun_29_17(INetData data)
        {
            GiftWeixinGiftMsg_29_17 msg = new GiftWeixinGiftMsg_29_17();
            // read fills the message fields from the payload stream, so it must run before the
            // message is handed on.
            msg.read(data.GetMemoryStream());

            // UpdateWeixin only stores the info and raises no DataUpdate, so open views are not
            // told about it.
            Singleton<ActivityMode>.Instance.UpdateWeixin(msg);
        }

        /// <summary>
        /// 登录礼包
        /// </summary>
        private void Fun_29_0(INetData data)
        {
            //29-0玩家每日礼包信息
            GiftLoginGiftStatusMsg_29_0 msg = new GiftLoginGiftStatusMsg_29_0();
            msg.read(data.GetMemoryStream());

            Singleton<ActivityMode>.Instance.UpdateDayInfo(msg);
        }

        private void Fun_29_1(INetData data)
        {
            //29-1玩家每日领取
            GiftGetLoginGiftMsg_29_1 msg = new GiftGetLoginGiftMsg_29_1();
            msg.read(data.GetMemoryStream());

            // The view is closed before the code is checked, so the waiting overlay goes away on
            // success and on failure alike.
            Singleton<WaitingView>.Instance.CloseView();
            // Code 0 is success. Any other code goes to ErrorCodeManager and leaves the mode's Day
            // unchanged.
            if (msg.code == 0)
            {
                Singleton<ActivityMode>.Instance.UpdateAward(msg);
            }
            else
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }
		/// <summary>
		/// 在线礼包
		/// </summary>
		private void Fun_29_5(INetData data)
		{
            GiftOnlineGiftMsg_29_5 msg = new GiftOnlineGiftMsg_29_5();
            msg.read(data.GetMemoryStream());

            Singleton<ActivityMode>.Instance.UpdateOnlineGift(msg);
        }

        private void Fun_29_6(INetData data)
        {
            GiftGetOnlineGiftMsg_29_6 msg = new GiftGetOnlineGiftMsg_29_6();
            msg.read(data.GetMemoryStream());

            // Same close-then-check order as the daily claim, for the online gift claim.
            Singleton<WaitingView>.Instance.CloseView();
            if (msg.code == 0)
            {
                Singleton<ActivityMode>.Instance.UpdateGetOnlineGift(msg);
            }
            else
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

		/// <summary>
		/// 玩家等级礼包信息
		/// </summary>
		private void Fun_29_7(INetData data)
		{
            GiftLevelGiftMsg_29_7 msg = new GiftLevelGiftMsg_29_7();
            msg.read(data.GetMemoryStream());

            Singleton<ActivityMode>.Instance.UpdateLevelGiftInfo(msg);
        }

        private void Fun_29_8(INetData data)
        {
            GiftGetLevelGiftMsg_29_8 msg = new GiftGetLevelGiftMsg_29_8();
            msg.read(data.GetMemoryStream());
            // Same close-then-check order, for the level gift claim.
            Singleton<WaitingView>.Instance.CloseView();
            if (msg.code == 0)
            {
                Singleton<ActivityMode>.Instance.UpdateGetLevelGift(msg);
            }
            else
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        private void Fun_29_20(INetData data)
        {
            GiftIsTestModeMsg_29_20 msg = new GiftIsTestModeMsg_29_20();
            msg.read(data.GetMemoryStream());

            // The flag is assigned directly with no DataUpdate, so listeners only see it when they
            // next read isTestMode.
            Singleton<ActivityMode>.Instance.isTestMode = msg.status;
        }
        #endregion
    }
}
