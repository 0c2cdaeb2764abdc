/*
 * Sends the six wing requests of protocol module 51 and handles their replies, turning each reply
 * into WingMode update events, error popups, or level-up and awaken animations. NetListener
 * registers the reply handlers and then builds WingMode's wing id lists, so it must run before
 * those lists are read. The level-up and awaken replies need state captured when the request went
 * out. request4 and request6 save the old level and old awaken values in fields that Fun_51_4 and
 * Fun_51_6 read later.
 */
using System.IO;
using com.game;
using com.net.interfaces;
using com.game.module.test;
using com.game.manager;
using com.game.Public.Message;
using com.game.Public.Confirm;
using com.net;
using UnityEngine;
using PCustomDataType;
using Com.Game.Module.Role;


namespace Assets.Scripts.com.game.module.Alchemy.Wing
{
    class WingControl : BaseControl<WingControl>
    {
        /// <summary>
        /// Wing level captured in request4. It stays -1 until the first level-up request, and the
        /// oldLv &gt; 0 test in Fun_51_4 then suppresses any animation.
        /// </summary>
        int oldLv = -1;
        /// <summary>
        /// Selected wing id and its awaken level, captured by request6 for the star animation in
        /// Fun_51_6. Both stay -1 until set.
        /// </summary>
        int oldAwakenId = -1;
        int oldAwakenLv = -1;

        public WingControl()
        {
        }

        protected override void NetListener()
        {
            // The command strings follow module * 256 + command: 51 * 256 + 1 = 13057, so each
            // handler matches the send(..., 51, n) of the request with the same number.
            AppNet.main.addCMD("13057", Fun_51_1);
            AppNet.main.addCMD("13058", Fun_51_2);
            AppNet.main.addCMD("13059", Fun_51_3);
            AppNet.main.addCMD("13060", Fun_51_4);
            AppNet.main.addCMD("13061", Fun_51_5);
            AppNet.main.addCMD("13062", Fun_51_6);

            Singleton<WingMode>.Instance.InitConfig();
        }



        public void request1()
        {
            MemoryStream mstream = new MemoryStream();
            Proto.Module_51.write_51_1(mstream);
            AppNet.gameNet.send(mstream, 51, 1);
        }

        void Fun_51_1(INetData data)
        {
            Proto.WingGetMsg_51_1 msg = new Proto.WingGetMsg_51_1();
            msg.read(data.GetMemoryStream());
            // The acquisition reply is decoded, but none of its fields are read. It shows the
            // success text, closes the claim view and raises WingMode's acquire event.
            MessageManager.Show(LanguageManager.GetWord("WingControl_100"));
            Singleton<WingGetView>.Instance.CloseView();
            Singleton<WingMode>.Instance.wingGetSuccsed();
        }




        public void request2()
        {
            MemoryStream mstream = new MemoryStream();
            Proto.Module_51.write_51_2(mstream);
            AppNet.gameNet.send(mstream, 51, 2);
        }


        private void Fun_51_2(INetData data)
        {
            Proto.WingInfoMsg_51_2 msg = new Proto.WingInfoMsg_51_2();
            msg.read(data.GetMemoryStream());
            Singleton<WingMode>.Instance.updateWingInfo(msg);
        }

        public void request3( byte times, bool isAutoBuy)
        {
            MemoryStream mstream = new MemoryStream();
            Proto.Module_51.write_51_3(mstream, times,  isAutoBuy);
            AppNet.gameNet.send(mstream, 51, 3);
        }

        private void Fun_51_3(INetData data)
        {
            Proto.WingFeedMsg_51_3 msg = new Proto.WingFeedMsg_51_3();
            msg.read(data.GetMemoryStream());
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
                return;
            }
        }

        public void request4()
        {
            // The level is read before sending so the reply handler can compare it with the level
            // WingMode holds afterwards. WingUpAlert also records the current wing for its
            // before/after display.
            oldLv = Singleton<WingMode>.Instance.wingInfo.level;
            Singleton<WingUpAlert>.Instance.setViweData(oldLv);


            MemoryStream mstream = new MemoryStream();
            Proto.Module_51.write_51_4(mstream);
            AppNet.gameNet.send(mstream, 51, 4);
        }


        private void Fun_51_4(INetData data)
        {
            Proto.WingUpMsg_51_4 msg = new Proto.WingUpMsg_51_4();
            msg.read(data.GetMemoryStream());

            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
                return;
            }
            // Example: oldLv 9 and newLv 10 open WingUpAlert, since 10 % 10 == 0. oldLv 10 and
            // newLv 11 play the advanced view's 10-to-11 level animation. An unchanged level, or
            // an oldLv still at -1 or 0, shows nothing.
            int newLv = Singleton<WingMode>.Instance.wingInfo.level;
            if (newLv - oldLv >= 1 &&  oldLv > 0)
            {
                if (newLv % 10 == 0)
		        {
                    Singleton<WingUpAlert>.Instance.OpenView();
                }
                else
		        {
	                Singleton<WingAdvancedView>.Instance.showLvUp(oldLv, newLv);
                }
            }

        }


        public void request5(uint id)
        {
            MemoryStream mstream = new MemoryStream();
            Proto.Module_51.write_51_5(mstream, id);
            AppNet.gameNet.send(mstream, 51, 5);
        }
        private void Fun_51_5(INetData data)
        {
            Proto.WingOnMsg_51_5 msg = new Proto.WingOnMsg_51_5();
            msg.read(data.GetMemoryStream());

            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
                return;
            }
            Singleton<WingMode>.Instance.wingEquipedSuccsed();
            MessageManager.Show(LanguageManager.GetWord("WingControl_200"));
        }

        public void request6(uint id ,bool isAutoBuy)
        {

            // The snapshot is taken from the wing currently selected in WingView. When that wing
            // is not owned, the fields keep their earlier values.
            uint curSelectId = Singleton<WingView>.Instance.curSeclectGoodsId;
            PKeyValue ownWingVo = Singleton<WingMode>.Instance.FindOwnWing(curSelectId);
            if (ownWingVo != null)
            {
                oldAwakenId = (int)curSelectId;
                oldAwakenLv = (byte)ownWingVo.val;
            }

            MemoryStream mstream = new MemoryStream();
            Proto.Module_51.write_51_6(mstream, id, isAutoBuy);
            AppNet.gameNet.send(mstream, 51, 6);
        }

        private void Fun_51_6(INetData data)
        {
            Proto.WingAwakeMsg_51_6 msg = new Proto.WingAwakeMsg_51_6();
            msg.read(data.GetMemoryStream());
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
                return;
            }

            // isUp marks a successful awaken. The star tween starts from the captured id and level
            // before the awaken event fires. Otherwise a failure text is shown.
            if (msg.isUp)
            {
                Singleton<WingAwakenView>.Instance.playStarTween((uint)oldAwakenId ,(byte)oldAwakenLv);
                Singleton<WingMode>.Instance.wingAwakenSuccsed();    
            }
            else
            {
                MessageManager.Show(LanguageManager.GetWord("WingControl_400"));
            }

        }

    }
}
