using System.Collections.Generic;
using System.IO;
using com.game;
using com.game.module.test;
using com.net.interfaces;
using PCustomDataType;
using Proto;

namespace Com.Game.Module.Friend
{
    /// <summary>
    /// The friends' network side: it asks for the friends (12.1), the requests to befriend the
    /// player (12.2), the players near him (12.3) and a search by name (12.4); each reply is the
    /// list asked for, into FriendMode. OpenView opens the friends window on a tab.
    /// </summary>
    public class FriendControl : BaseControl<FriendControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("3073", Fun_12_1);
            AppNet.main.addCMD("3074", Fun_12_2);
            AppNet.main.addCMD("3075", Fun_12_3);
            AppNet.main.addCMD("3076", Fun_12_4);
        }

        /// <summary>Asks for the friends and the requests, and opens the friends window on tab type.</summary>
        public void OpenView(FriendViewType type)
        {
            MemoryStream stream = new MemoryStream();
            Module_12.write_12_1(stream);
            AppNet.gameNet.send(stream, 12, 1);
            stream = new MemoryStream();
            Module_12.write_12_2(stream);
            AppNet.gameNet.send(stream, 12, 2);
            FriendView.Instance.OpenView(type);
        }

        public void SendRequestForNearByInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_12.write_12_3(stream);
            AppNet.gameNet.send(stream, 12, 3);
        }

        public void SendRequestForSearchRole(string name)
        {
            MemoryStream stream = new MemoryStream();
            Module_12.write_12_4(stream, name);
            AppNet.gameNet.send(stream, 12, 4);
        }

        private void Fun_12_1(INetData data)
        {
            List<PRelationInfo> list = new List<PRelationInfo>();
            PRelationInfo.readLoop(data.GetMemoryStream(), list);
            Singleton<FriendMode>.Instance.SetFriendList(list);
        }

        private void Fun_12_2(INetData data)
        {
            List<PRelationApply> list = new List<PRelationApply>();
            PRelationApply.readLoop(data.GetMemoryStream(), list);
            Singleton<FriendMode>.Instance.SetApplyList(list);
        }

        private void Fun_12_3(INetData data)
        {
            List<PRelationNear> list = new List<PRelationNear>();
            PRelationNear.readLoop(data.GetMemoryStream(), list);
            Singleton<FriendMode>.Instance.SetNearByList(list);
        }

        private void Fun_12_4(INetData data)
        {
            List<PRelationNear> list = new List<PRelationNear>();
            PRelationNear.readLoop(data.GetMemoryStream(), list);
            Singleton<FriendMode>.Instance.SetSearchResultList(list);
        }
    }
}
