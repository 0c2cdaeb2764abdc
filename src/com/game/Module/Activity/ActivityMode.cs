/*
 * Client-side store of gift state that also sends the module 29 requests. The Apply and Query
 * methods write the request body with Module_29 and send it with module 29 and a sub number. The
 * Update methods, called from ActivityControl's handlers, store the reply and raise DataUpdate
 * with one of the six codes so views can refresh. LoginTips and LevelTips are derived red-dot
 * flags. Setting OnlineGiftTime also fixes OnlineEndTime against Time.time.
 */
using System.Collections.Generic;
using System.IO;
using Proto;
using com.game;
using com.game.module.test;
using com.game.data;
using UnityEngine;
using com.game.manager;

namespace Com.Game.Module.Activity
{
    public class ActivityMode : BaseMode<ActivityMode>
    {

        /// <summary>
        /// The DataUpdate codes come in pairs: 1 and 2 for login gifts, 3 and 4 for online gifts, 5
        /// and 6 for level gifts.
        /// </summary>
        public const byte UPDATE_AWARD_INFO = 1; //16进制1
        public const byte UPDATE_GET_AWARD = 2;

		//在线活跃
		public const byte ONLINE_GIFT_INFO = 3;
		public const byte ONLINE_GIFT_AWAR = 4;

		//等级礼包
		public const byte LEVEL_GIFT_INFO = 5;
		public const byte LEVEL_GIFT_AWAR = 6;

		private float _onlineGiftTime = 0.0f;
		/// <summary>
		/// An absolute Time.time value. It is written by the OnlineGiftTime setter, and since it is
		/// public it can also be overwritten directly.
		/// </summary>
		public float OnlineEndTime = 0.0f;

        //是否测试模式 true 不需要真的发红点
        public bool isTestMode = false;
        public bool isTestModeSee = false;

        public bool isWeiXinSee = false;
        public ActivityMode() { }

        /// <summary>
        /// 当前签到的天数
        /// </summary>
        public byte Day { get; private set; }

        /// <summary>
        /// 签到天数记录
        /// </summary>
        public List<byte> Status { get; private set; }

        /// <summary>
        /// 在线时长
        /// </summary>
		public float OnlineGiftTime
		{
			get
			{
                return _onlineGiftTime;
			}
            set
            {
                _onlineGiftTime = value;
                // Example: a remaining time of 300 received at Time.time 1000 gives OnlineEndTime
                // 1300.
                OnlineEndTime = _onlineGiftTime + Time.time;
            }
		}
        /// <summary>
        /// 发送的礼包
        /// </summary>
        public byte OnlineGiftType { get; private set; }

        /// <summary>
        /// 升级礼包
        /// </summary>
		public List<byte> LevelGiftList { get; private set; }

        public byte LevelGiftType { get; private set; }

        public bool LoginTips { get; set; }
        public bool LevelTips { get; set; }

        public PCustomDataType.PWeixinGift WeixinGift { get; set; }
         

        public void ApplyDayInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_29.write_29_0(stream);
            // The reply comes back through ActivityControl.Fun_29_0 and then UpdateDayInfo.
            AppNet.gameNet.send(stream, 29, 0);
        }

        public void ApplyAward(byte day)
        {
            MemoryStream stream = new MemoryStream();
            Module_29.write_29_1(stream, day);
            AppNet.gameNet.send(stream, 29, 1);
        }

		public void ApplyOnlineGiftInfo()
		{
			MemoryStream stream = new MemoryStream();
			Module_29.write_29_5(stream);
			AppNet.gameNet.send(stream, 29, 5);
		}

		public void ApplyGetOnlineGift()
		{
			MemoryStream stream = new MemoryStream();
			Module_29.write_29_6(stream);
			AppNet.gameNet.send(stream, 29, 6);
		}

        public void QueryTestMode()
        {
            MemoryStream stream = new MemoryStream();
            Module_29.write_29_20(stream);
            AppNet.gameNet.send(stream, 29, 20);
        }

		/// <summary>
		/// 玩家等级礼包信息
		/// </summary>
		public void ApplyLevelGiftInfo()
		{
			MemoryStream stream = new MemoryStream();
			Module_29.write_29_7(stream);
			AppNet.gameNet.send(stream, 29, 7);
		}

		/// <summary>
		/// 领取等级礼包
		/// </summary>
		public void ApplyGetLevelGift(byte type)
		{
			MemoryStream stream = new MemoryStream();
			// type is the row index that ActivityItem passes, not the gift's level.
			Module_29.write_29_8(stream,type);
			AppNet.gameNet.send(stream, 29, 8);
		}

        //处理数据

        public void UpdateDayInfo(GiftLoginGiftStatusMsg_29_0 msg)
        {
            Day = msg.day;
            Status = msg.status;
            // Example: Day 3 with Status [1,2] gives LoginTips true. Status must be non-null here
            // or Count throws.
            LoginTips = Status.Count < Day;
            DataUpdate(UPDATE_AWARD_INFO);
        }

        public void UpdateAward(GiftGetLoginGiftMsg_29_1 msg)
        {
            // Only Day changes here. Status and LoginTips are not recomputed until the next 29-0
            // info message.
            Day = msg.day;
            DataUpdate(UPDATE_GET_AWARD);
        }

		//在线礼包
		public void UpdateOnlineGift(GiftOnlineGiftMsg_29_5 msg)
		{
			// Assigning through the property rather than the field is what recomputes
			// OnlineEndTime.
			OnlineGiftTime = msg.remainTime;
			OnlineGiftType = msg.type;
			DataUpdate(ONLINE_GIFT_INFO);
		}

		//在线礼包领取
		public void UpdateGetOnlineGift(GiftGetOnlineGiftMsg_29_6 msg)
		{
			// Only the gift type changes. The remaining time is set again only by a 29-5 info
			// message.
			OnlineGiftType = msg.type;
			DataUpdate(ONLINE_GIFT_AWAR);
		}

		//等级礼包
		public void UpdateLevelGiftInfo(GiftLevelGiftMsg_29_7 msg)
		{
			LevelGiftList = msg.typeList;
            // The flag is computed before DataUpdate, so listeners see the new LevelTips value.
            checkLevelTips();
            DataUpdate(LEVEL_GIFT_INFO);
		}

        public void checkLevelTips()
        {
            // Counts configured level gifts (id 1000003) whose required level is at or below the
            // player's level. Example: gifts at 10, 20 and 30 with player level 25 give 2; with
            // one claimed entry in LevelGiftList, LevelTips is true. LevelGiftList must already be
            // set by a 29-7 reply, or Count throws.
            var list = BaseDataMgr.instance.GetGiftPackList();
            var num = 0;
            foreach (SysGiftVo gift in list)
            {
                if (gift.id == 1000003 && gift.type <= com.game.vo.MeVo.instance.Level)
                {
                    num = num + 1;
                }
            }
            LevelTips = num > LevelGiftList.Count;
        }

		//领取等级礼包
		public void UpdateGetLevelGift(GiftGetLevelGiftMsg_29_8 msg)
		{
            LevelGiftType = msg.type;
			DataUpdate(LEVEL_GIFT_AWAR);
		}

        public void UpdateWeixin(GiftWeixinGiftMsg_29_17 msg)
        {
            // Stored without DataUpdate, unlike the other Update methods.
            WeixinGift = msg.info;
        }

        
    }
}
