using System.IO;
using com.game;
using com.game.module.test;
using com.game.Public.Message;
using Com.Game.Module.Waiting;
using com.net.interfaces;
using Proto;

namespace Com.Game.Module.Role
{
    /// <summary>
    /// The bag's network side: the goods the server adds, changes (5.1) and takes away (5.2) go to
    /// GoodsMode, combining pieces into goods is asked for (5.3), and the answer to a sale (5.5)
    /// ends the wait for it.
    /// </summary>
    public class GoodsControl : BaseControl<GoodsControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("1281", Fun_5_1);
            AppNet.main.addCMD("1282", Fun_5_2);
            AppNet.main.addCMD("1283", Fun_5_3);
            AppNet.main.addCMD("1285", Fun_5_5);
        }

        /// <summary>Asks to make count of goods goodsId from its pieces in the bag.</summary>
        public void combineGoods(uint goodsId, uint count = 1)
        {
            MemoryStream stream = new MemoryStream();
            Module_5.write_5_3(stream, goodsId, count);
            AppNet.gameNet.send(stream, 5, 3);
        }

        private void Fun_5_1(INetData data)
        {
            GoodsInfoMsg_5_1 msg = new GoodsInfoMsg_5_1();
            msg.read(data.GetMemoryStream());
            Singleton<GoodsMode>.Instance.UpdateGoodsInfo(msg.goodsList);
        }

        private void Fun_5_2(INetData data)
        {
            GoodsDeleteMsg_5_2 msg = new GoodsDeleteMsg_5_2();
            msg.read(data.GetMemoryStream());
            Singleton<GoodsMode>.Instance.DeleteGoods(msg.ids, msg.repos);
        }

        private void Fun_5_3(INetData data)
        {
            GoodsCombineMsg_5_3 msg = new GoodsCombineMsg_5_3();
            msg.read(data.GetMemoryStream());
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        private void Fun_5_5(INetData data)
        {
            GoodsSellMsg_5_5 msg = new GoodsSellMsg_5_5();
            msg.read(data.GetMemoryStream());
            Singleton<WaitingView>.Instance.CloseView();
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }
    }
}
