/*
 * Keeps the five-refine state on the client: fixed per-trial map ids, monster ids and model
 * scales, the current energy, and the trial list from the server. UpdateRefineInfo adopts the
 * first list it gets and merges later updates by map id. Both energy and list changes notify
 * subscribers through DataUpdate. Requests for trial info and reward claims are sent to the server
 * from here.
 */
using com.game;
using com.game.module.test;
using Com.Game.Module.GuardShengZong;
using System;
using System.Collections.Generic;
using Proto;
using PCustomDataType;
using com.game.module.SystemData;
using com.game.module.map;
using System.IO;

namespace Com.Game.Module.FiveRefine
{
    public class FiveRefineMode : BaseMode<FiveRefineMode>
    {
        /// <summary>
        /// The three arrays are parallel: index k (RefineIndex - 1) gives the map, monster and
        /// scale of the same trial.
        /// </summary>
        public uint[] RefineMapIds = new uint[] 
        {
            93001, 93002, 93003, 93004, 93005
        };
        public uint[] RefineMonsterIds = new uint[] { 930000, 930100, 930200, 930300, 930400 };
        public float[] RefineMonsterScales = new float[] { 105f, 120f, 100f, 120f, 120f };
        
        /// <summary>
        /// 领取奖励的类型：0为免费领取，1为多倍领取（需消耗能量值）
        /// </summary>
        public const byte REWARD_FREE = 0;
        public const byte REWARD_DOUBLE = 1;
        public const byte MaxEnergy = 200;

        //能量值
        private byte _curEnergy = 0;
        public byte CurEnergy 
        {
            get { return _curEnergy; }
            set
            {
                // Values above the cap are clipped. For example, 250 is stored as 200. The update
                // is raised even if the value did not change.
                _curEnergy = Math.Min(value, MaxEnergy);
                DataUpdate(UPDATE_ENERGY);
            }
        }

        /// <summary>
        /// Null until the first trial info arrives.
        /// </summary>
        public List<PTrialInfo> refineList { get; private set; }

		public readonly int UPDATE_ENERGY = 1;

		public readonly int UPDATE_REFINE_INFO = 2;

		public PTrialInfo GetRefineInfo(uint mapId)
		{
			// Assumes refineList has been set. It returns null when no entry has the given map id.
			for (int i = 0; i < refineList.Count; i++) {
				if (refineList[i].mapid == mapId) {
					return refineList[i];
				}
			}

			return null;
		}

		public void UpdateRefineInfo( List<PTrialInfo> infoList ) 
		{
			if (null == refineList) {
				// The first list received is used as the stored list itself, without copying. A
				// null first list leaves refineList null.
				refineList = infoList;
			}else if (null != infoList)
			{
				foreach (var info in infoList) {
					bool isAdded = true;
					foreach (var vo in refineList) {
						// A matching map id updates wave and waveSum in place. Any other fields of
						// the incoming entry are ignored.
						if (info.mapid == vo.mapid) {
							vo.wave = info.wave;
							vo.waveSum = info.waveSum;
							isAdded = false;
							break;
						}
					}
					if (isAdded) {
						refineList.Add(info);
					}
				}
			}
			// Subscribers are notified even when the incoming list is null and nothing changed.
			DataUpdate(UPDATE_REFINE_INFO);
		}

        public bool IsFiveRefineMap(uint mapId)
        {
            for (int i = 0; i < RefineMapIds.Length; i++)
            {
                if (RefineMapIds[i] == mapId)
                {
                    return true;
                }
            }
            return false;
        }

		//请求试炼信息.
		public void RequestRefineInfo()
		{
			MemoryStream stream = new MemoryStream();
			Module_8.write_8_41(stream);
			AppNet.gameNet.send(stream, 8, 41);			
		}
		//领取试炼奖励
		public void GetReward(byte type)
		{
			MemoryStream stream = new MemoryStream();
			Module_8.write_8_43(stream, type);
			AppNet.gameNet.send(stream, 8, 43);
		}
    }
}
