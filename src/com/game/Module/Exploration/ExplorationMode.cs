/*
 * Holds the exploration state reported by the server: the latest full message and an absolute
 * cooldown end time. It sends the info and refresh requests. Views subscribe through DataUpdate,
 * and ShowTips decides whether the feature should show a hint.
 */
using com.game;
using com.game.data;
using com.game.module.test;
using Proto;
using System.IO;
using com.game.manager;
using com.game.module.SystemData;
using com.game.module.Experience;

namespace Com.Game.Module.Exploration
{
	public class ExplorationMode:BaseMode<ExplorationMode>
	{
		public readonly int UPDATE_INFO = 1;
		/// <summary>
		/// Has the same value as UPDATE_INFO, so subscribers cannot tell the two kinds of update
		/// apart by code.
		/// </summary>
		public readonly int UPDATE_LIST = 1;
		public readonly int enterCountMax = 10;
		public DungeonExplorationMsg_8_30 data;
		public int endTimestamp;

		public override bool ShowTips {
			get {
				if(data == null)
				{
					return false;
				}
				// True only when the cooldown has expired, fewer than enterCountMax entries are
				// used and open state 40 is unlocked.
				return endTimestamp - ServerTime.Instance.Timestamp <= 0 && data.enterCounter < enterCountMax && OpenLevelLimitManager.CheckOpenState (40);
			}
		}

		public void updateAllData( DungeonExplorationMsg_8_30 msg )
		{
			this.data = msg;
			// coolTime is relative, and adding the server time makes it an absolute end time. For
			// example, coolTime 120 at timestamp 1000 gives 1120.
			this.endTimestamp = msg.coolTime + ServerTime.Instance.Timestamp;
			this.DataUpdate (this.UPDATE_INFO);
		}

		public void updateList (DungeonRefreshExplorationMsg_8_31 msg)
		{
			// A refresh arriving before any full info is ignored, because there is no message to
			// patch.
			if (this.data != null) {
				this.data.price = msg.price;
				this.data.id = msg.id;
				this.DataUpdate( this.UPDATE_LIST );
			}
		}
		
		public void ApplyExplorationInfo()
		{
			MemoryStream stream = new MemoryStream ();
			Module_8.write_8_30 (stream);
			AppNet.gameNet.send (stream, 0x08, 0x1E );
		}
		
		public void ApplyExplorationRefresh()
		{
			MemoryStream stream = new MemoryStream ();
			Module_8.write_8_31 (stream);
			AppNet.gameNet.send (stream, 0x08, 0x1F);
		}

		public bool isExplorationCopy(uint mapId){
			SysMapVo vo = BaseDataMgr.instance.GetMapVo (mapId);
			// True for map subtypes 8 through 15 inclusive.
			return vo.subtype >= 8 && vo.subtype <= 15;
		}
	}
}
