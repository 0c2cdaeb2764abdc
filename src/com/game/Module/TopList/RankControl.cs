using System.IO;
using com.game;
using com.game.module.test;
using com.net.interfaces;
using Proto;

namespace Com.Game.Module.TopList
{
    /// <summary>
    /// The rankings' network side: a page of a board is asked for (20.1: type, page) and comes back
    /// (20.1); the server tells when its opening ranking event ends (20.2: Unix seconds).
    /// </summary>
    public class RankControl : BaseControl<RankControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("5121", Fun_20_1);
            AppNet.main.addCMD("5122", Fun_20_2);
        }

        /// <summary>Asks for page page (from 1) of board type.</summary>
        public void RequestRank(ushort type, byte page)
        {
            MemoryStream stream = new MemoryStream();
            Module_20.write_20_1(stream, type, page);
            AppNet.gameNet.send(stream, 20, 1);
        }

        private void Fun_20_1(INetData data)
        {
            RankInfoMsg_20_1 msg = new RankInfoMsg_20_1();
            msg.read(data.GetMemoryStream());
            Singleton<RankMode>.Instance.UpdateRankInfo(msg);
        }

        private void Fun_20_2(INetData data)
        {
            Singleton<RankMode>.Instance.SetActivityEndTime((int)proto_util.readUInt(data.GetMemoryStream()));
        }
    }
}
