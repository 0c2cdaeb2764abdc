using System.Collections.Generic;
using com.game.module.test;
using Com.Game.Module.Waiting;
using Proto;
using UnityEngine;

namespace Com.Game.Module.TopList
{
    /// <summary>
    /// The rankings window: one tab button per board (tabs/1 level, 2 fight value, 3 guild, 4
    /// realm, 5 charm, 6 pet), each showing its board in the sub-panel that draws it (RoleRankView,
    /// GuildRankView, PetRankView). Every opening asks the boards anew; a board's first page is asked for when
    /// its tab first shows, and "more" asks for the next page.
    /// </summary>
    public class TopListView : BaseView<TopListView>
    {
        /// <summary>Shown instead of a board that has no rows.</summary>
        public GameObject noneObj;

        /// <summary>True when the rankings were opened from the ended opening event: its boards show no refresh time.</summary>
        public bool isKaifuData;

        private const int TYPE_GUILD = 3;
        private const int TYPE_PET = 6;

        private int curType = 1;

        public override string url
        {
            get { return "UI/TopList/TopListView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.MiddleLayer; }
        }

        /// <summary>Each board's rows so far (index type - 1), null until its first page came in.</summary>
        public List<RankInfoMsg_20_1> rankInfoDataList
        {
            get { return Singleton<RankMode>.Instance.rankInfoDataList; }
        }

        /// <summary>Opens on the level board.</summary>
        public override void OpenView()
        {
            OpenView(1, false);
        }

        /// <summary>Opens on board type; isKaifu as the ranking event opens it once it has ended.</summary>
        public void OpenView(byte type, bool isKaifu)
        {
            curType = type;
            isKaifuData = isKaifu;
            base.OpenView();
        }

        protected override void Init()
        {
            noneObj = FindChild("none");
            noneObj.SetActive(false);
            RoleRankView.Instance.gameObject = FindChild("role");
            GuildRankView.Instance.gameObject = FindChild("guild");
            PetRankView.Instance.gameObject = FindChild("pet");
            RoleRankView.Instance.gameObject.SetActive(false);
            GuildRankView.Instance.gameObject.SetActive(false);
            PetRankView.Instance.gameObject.SetActive(false);
            for (int type = 1; type <= RankMode.TYPE_COUNT; type++)
            {
                FindInChild<Button>("tabs/" + type).onClick = delegate(GameObject go) { ShowType(int.Parse(go.name)); };
            }
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<RankMode>.Instance.ClearRankInfo();
            ShowType(curType);
        }

        protected override void HandleBeforeCloseView()
        {
            RoleRankView.Instance.CloseView();
            GuildRankView.Instance.CloseView();
            PetRankView.Instance.CloseView();
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<RankMode>.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<RankMode>.Instance.dataUpdated -= DataUpdated;
        }

        public override void DataUpdated(object sender, int code)
        {
            RankInfoMsg_20_1 msg = Singleton<RankMode>.Instance.lastRankInfo;
            if (code == RankMode.UPDATE_RANK && msg.type == curType)
            {
                WaitingView.Instance.CloseView();
                SetRank(msg);
            }
        }

        /// <summary>Asks for the next page of the board on show (the first while it has none).</summary>
        public void AddMore()
        {
            RankInfoMsg_20_1 msg = rankInfoDataList[curType - 1];
            Singleton<RankControl>.Instance.RequestRank((ushort)curType, (byte)(msg == null ? 1 : msg.page + 1));
        }

        private void ShowType(int type)
        {
            curType = type;
            noneObj.SetActive(false);
            RoleRankView.Instance.CloseView();
            GuildRankView.Instance.CloseView();
            PetRankView.Instance.CloseView();
            SetRank(rankInfoDataList[type - 1]);
        }

        /// <summary>Shows msg (null: asks for it) in the sub-panel of the board on show.</summary>
        private void SetRank(RankInfoMsg_20_1 msg)
        {
            if (curType == TYPE_GUILD)
            {
                GuildRankView.Instance.OpenView();
                GuildRankView.Instance.SetRank((ushort)curType, msg);
            }
            else if (curType == TYPE_PET)
            {
                PetRankView.Instance.OpenView();
                PetRankView.Instance.SetRank((ushort)curType, msg);
            }
            else
            {
                RoleRankView.Instance.OpenView();
                RoleRankView.Instance.SetRank((ushort)curType, msg);
            }
        }
    }
}
