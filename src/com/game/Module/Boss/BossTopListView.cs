/*
 * Shows the world boss damage ranking: the player's own rank and damage, one row per ranked role,
 * the reward for each rank and a status line about the activity window. Opening the view only
 * hides it and asks BossMode for the ranking. The view becomes visible and fills its rows when
 * BossMode raises dataUpdated with UPDATE_HURT_RANK. Rows are built from a template child of the
 * grid, and rewards are looked up by rank in the SysWorldbossRewardVo table loaded in Init.
 * CheckTime compares the current server time with the start and end parsed from ActivityTime to
 * choose the status text.
 */
using System;
using System.Collections.Generic;
using Com.Game.Module.Role;
using com.game.module.test;
using com.game.manager;
using com.game.data;
using com.game.module.SystemData;
using com.game.utils;
using UnityEngine;

namespace Com.Game.Module.Boss
{
    public class BossTopListView:BaseView<BossTopListView>
    {
        private UIGrid grid;
        /// <summary>
        /// Template row: the grid child named "0", hidden in Init and cloned with
        /// NGUITools.AddChild for any rank row that does not exist yet.
        /// </summary>
        private GameObject itemModel;

        private UILabel labMyNum;
        private UILabel labMyFight;
        private UILabel labTime;

        /// <summary>
        /// Reward configuration keyed by 1-based rank, so rank n is read with key n.
        /// </summary>
        private Dictionary<uint, object> datas;

        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.NoneLayer;
            }
        }

        public override bool isDestroy
        {
            get
            {
                return false;
            }
        }
        
        protected override void Init()
        {
            this.grid = FindInChild<UIGrid>("Items/grid");
            // Because the template is itself named "0", the lookup for index 0 in
            // UpdateBossHandler finds it, so the template becomes the first rank row rather than
            // being cloned.
            this.itemModel = NGUITools.FindChild(grid.gameObject,"0");
            itemModel.SetActive(false);

            this.labMyNum = FindInChild<UILabel>("myNum");
            this.labMyFight = FindInChild<UILabel>("myFightNum");
            this.labTime = FindInChild<UILabel>("updateTime");
            this.datas = BaseDataMgr.instance.GetDicByType<SysWorldbossRewardVo>();
        }

        protected override void HandleAfterOpenView()
        {
            // Kept hidden until the ranking reply arrives, so empty or stale rows are not shown
            // while the request is pending.
            this.gameObject.SetActive(false);
            // The reply comes back through dataUpdated, which RegisterUpdateHandler routes to
            // UpdateBossHandler.
            BossMode.Instance.GetTopRank();
        }

        public override void RegisterUpdateHandler()
        {
            BossMode.Instance.dataUpdated += UpdateBossHandler;
        }

        public override void CancelUpdateHandler()
        {
            BossMode.Instance.dataUpdated -= UpdateBossHandler;
        }

        private void UpdateBossHandler(object sender,int code)
        {
            // Every other update code BossMode raises is ignored by this view.
            if (code == BossMode.Instance.UPDATE_HURT_RANK)
            {
                this.gameObject.SetActive(true);
                Proto.WorldBossTopRankMsg_22_3 msg = BossMode.Instance.hurtRank;
                string rank = msg.myRank.ToString();
                // A rank of zero or less replaces the number with a localized text.
                if (msg.myRank <= 0)
                {
                    rank = LanguageManager.GetWord("BossTopListView_100");
                }
                labMyNum.text = rank.ToString();
                labMyFight.text = msg.myTotalDamge.ToString();
                // Rows are found by index name and created only when missing, so repeated updates
                // reuse earlier rows; rows beyond the new list length are hidden.
                for(int i = 0;i<msg.rankList.Count;i++)
                {
                    GameObject item = NGUITools.FindChild(grid.gameObject,i.ToString());
                    if(item == null)
                    {
                        item = NGUITools.AddChild(grid.gameObject,itemModel);
                        item.name = i.ToString();
                    }

                    InitItem(item,msg.rankList[i],i);
                }
                // Hides grid rows whose numeric name is at or past the new list length; children
                // whose names are not numbers are left as they are.
                foreach (Transform child in grid.transform)
                {
                    int idx;
                    if (int.TryParse(child.name, out idx) && idx >= msg.rankList.Count)
                    {
                        child.gameObject.SetActive(false);
                    }
                }
                // Called after the rows are activated and hidden, so the grid lays out only the
                // current rows.
                grid.Reposition();
            }
        }

        private void InitItem(GameObject item, PCustomDataType.PDamageRankRole pdr,int index)
        {
            item.SetActive(true);
            UISprite spr = NGUITools.FindInChild<UISprite>(item, "num");
            UILabel lbl = NGUITools.FindInChild<UILabel>(item, "num");
            // The top three ranks show a sprite and hide the number label; from the fourth on the
            // label shows index + 1, so index 5 shows "6".
            if (index == 0)
            {
                spr.spriteName = "icon_LVone";
                lbl.enabled = false;
                spr.enabled = true;
            }else if(index == 1)
            {
                spr.spriteName = "icon_LVtwo";
                lbl.enabled = false;
                spr.enabled = true;
            }else if(index == 2)
            {
                spr.spriteName = "icon_LVthree";
                lbl.enabled = false;
                spr.enabled = true;
            }else
            {
                spr.enabled = false;
                lbl.enabled = true;
                lbl.text = (index + 1).ToString();
            }

            Button btn_name = NGUITools.FindInChild<Button>(item, "btn_name");
            // Assigning onClick replaces the handler of a reused row, so the click opens the info
            // view for the role now in that row.
            btn_name.onClick = (GameObject obj) =>
            {
                OtherInfoView.Instance.OpenView(pdr.id);
            };
            // The name is wrapped in NGUI underline markup so it reads as a link.
            btn_name.label.text = "[u]" + pdr.name + "[-]";
            UILabel vipLab = NGUITools.FindInChild<UILabel>(item, "vipLv");
            vipLab.text = pdr.vip.ToString();
            // In the TW_CHECK function mode the VIP label is hidden; its text is still set above.
            if (GameConfig.FuncMode == FUNCTION_MODE.TW_CHECK)
            {
                NGUITools.SetActive(vipLab, false);
            }
            NGUITools.FindInChild<UILabel>(item, "fightNum").text = pdr.totalDamage.ToString();
            // A ranking longer than the reward table has no key for the extra ranks and throws
            // here.
            SysWorldbossRewardVo vo = datas[(uint)(index + 1)] as SysWorldbossRewardVo;
            // The reward string is read as consecutive pairs; each pass writes the second value of
            // a pair to the same "gold" label, so the label ends with the value of the last pair.
            int[] rewards = StringUtils.GetArrayStringToInt(vo.reward);
            int rewardCount = rewards.Length / 2;
            for (int i = 0;i< rewardCount;i++)
            {
                NGUITools.FindInChild<UILabel>(item, "gold").text = rewards[i * 2 + 1].ToString();
            }
            // The status text depends only on the current server time, so each row sets labTime to
            // the same value.
            DateTime date = TimeUtil.GetTime(ServerTime.Instance.Timestamp);
            if(CheckTime(date) == 1)
            {
                // Before today's window opens, the text uses the previous day's date (timestamp
                // minus 24 * 3600 seconds) and the end half of ActivityTime.
                labTime.text = string.Format(LanguageManager.GetWord("BossTopListView_200") + BossMode.Instance.ActivityTime.Split('-')[1], TimeUtil.GetTime(ServerTime.Instance.Timestamp - 24 * 3600));
            }
            else if(CheckTime(date) == 2)
            {
                // After the window closes, the text uses today's date and the end half of
                // ActivityTime.
                labTime.text = string.Format(LanguageManager.GetWord("BossTopListView_300") + BossMode.Instance.ActivityTime.Split('-')[1], date);
            }
            else
            {
                labTime.text = string.Format(LanguageManager.GetWord("BossTopListView_400"), date);
            }
        }

        /// <summary>
        /// Start and end as hour * 100 + minute, parsed from ActivityTime on first use and then
        /// kept.
        /// </summary>
        private int startTime;
        private int endTime;
        public byte CheckTime(DateTime time)
        {
            if(startTime <= 0)
            {
                // Splitting on '-' and ':' yields four numbers for a "start-end" time pair; for
                // "20:00-20:30" that gives startTime 2000 and endTime 2030.
                string[] times = BossMode.Instance.ActivityTime.Split(new char[] { '-', ':' }, StringSplitOptions.RemoveEmptyEntries);
                startTime = int.Parse(times[0]) * 100 + int.Parse(times[1]);
                endTime = int.Parse(times[2]) * 100 + int.Parse(times[3]);
            }
            // The current time is encoded the same way, so 20:15 gives 2015. This returns 1 before
            // the start, 2 after the end and 0 inside the window, with both ends inclusive.
            int hour = int.Parse(string.Format("{0:HH}", time));
            int minute = int.Parse(string.Format("{0:mm}", time));
            int cur = hour * 100 + minute;
            if (cur < startTime)
            {
                return 1;
            }
            else if (cur > endTime)
            {
                return 2;
            }else
            {
                return 0;
            }
        }
    }
}
