/*
 * Runs the lucky roulette gift screen: one toggle tab per entry in GiftLuckyRouletteMode.infoList,
 * the selected roulette's reward slots, its remaining-count text and a six-row win log. Pressing
 * spin sends an open request and disables the button. The mode then raises event 1003 with the
 * reply, the view maps the reward to a slot and rotates the arrow, and OnRotationEnd lowers the
 * local count, logs the win and shows the reward popup. isPlaying stays set for the whole spin and
 * blocks closing, tab changes, the pay button, the rules window and further spins. The pvo
 * property writes through to the mode's currRouletteVO, so both share the selected roulette.
 */
using com.game.data;
using com.game.Public.Message;
using Com.Game.Module.CommonNewItemsAlert;
using com.game.manager;
using com.game.Public.Rules;
using com.game.module.GiftLuckyRoulette;
using com.game.module.test;
using com.game.sound;
using com.game.utils;
using com.game.vo;
using Assets.Scripts.com.game.consts;
using PCustomDataType;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.game.module.TurnPlate
{
	/// <summary>
	/// 转盘礼包
	/// </summary>
	public class GiftLuckyRouletteView : BaseView<GiftLuckyRouletteView>
	{
		protected override void Init ()
		{
			var close = this.FindInChild<Button> ("btn_close");
			close.onClick = (e) => {
				if (isPlaying) {
					return;
				}

				CloseView ();
			};

			menu_grid = this.FindInChild<UIGrid> ("menu_grid");
			menuTemplate = this.FindChild ("menu_grid/btn_menu");
			arrow = this.FindInChild<UISprite> ("arrow");
			lab_activity_time = this.FindInChild<UILabel>("right_bottom/lab_activity_time");
			lab_activity_explain = this.FindInChild<UILabel>("right_bottom/lab_activity_explain");
			btn_Pay = this.FindInChild<Button>("btn_Pay");
			btn_openOne = this.FindInChild<Button>("btn_openOne");
			lab_surplus = this.FindInChild<UILabel> ("lab_surplus");
			logGrid = this.FindInChild<UIGrid> ("right_up/logGrid");
			logTemplate = this.FindChild ("right_up/logGrid/logItem");
			lab_prompt = this.FindInChild<UIWidgetContainer> ("lab_prompt");
			lab_prompt.onClick = OnShowPrompt;
			btn_openOne.onClick = OnTurn;
			btn_Pay.onClick = (e) =>{
				if (isPlaying) {
					return;
				}

				UIGuideConst.openByUIGuideID (41, null);
			};

			initMenu ();
			initLogItem ();
		}

		/// <summary>
		/// 中奖记录
		/// </summary>
		private void initLogItem( )
		{
			// Six rows are built up front, and UpdateRewardLog reuses exactly these six, so both
			// loop counts must stay equal.
			for( int i=0; i<6; i++ )
			{
				RouletteRewardLogItem logItem = new RouletteRewardLogItem( );
				GameObject go = NGUITools.AddChild (logGrid.gameObject, this.logTemplate );
				logItem.buildView( go );
				this.logItemList.Add (logItem);
			}
			this.logGrid.Reposition ();
		}

		protected override void HandleAfterOpenView ()
		{
			// The handler is added on open and removed before close, so a closed view gets no
			// 1002, 1003 or 1004 events; the random log timer follows the same window.
			GiftLuckyRouletteMode.Instance.dataUpdatedWithParam += this.OnDataUpdateParam;
			GiftLuckyRouletteMode.Instance.StartRandomLogInterval ();
		}

		protected override void HandleBeforeCloseView ()
		{
			GiftLuckyRouletteMode.Instance.dataUpdatedWithParam -= this.OnDataUpdateParam;
			GiftLuckyRouletteMode.Instance.StopRandomLogInterval ();
		}

		private void OnDataUpdateParam( object sender,int code,object param )
		{
			switch( code ){
			case 1002:
				updateSurplusLab( );
				break;
			// Event 1003 is the spin reply. If it names a roulette other than the selected one,
			// that roulette's tab is switched on before the reward index is looked up against pvo.
			case 1003:

				Proto.GiftLuckyRouletteOpenMsg_29_36 msg = param as Proto.GiftLuckyRouletteOpenMsg_29_36;
				if( msg.id != pvo.id )
				{
					this.toggleDic[msg.id].value = true;
				}
				int index = GiftLuckyRouletteMode.Instance.getRewardIndexById( this.pvo,msg.goodsid,msg.num );
				TurnToIndex ( index );
				break;
			case 1004:
				UpdateRewardLog( );
				break;
			}
		}

		private void initMenu()
		{
			List<PLuckyRoulette> list = GiftLuckyRouletteMode.Instance.infoList;
			for( int i=0; i<list.Count; i++ )
			{
				PLuckyRoulette pvo = list[i];
				GameObject go = NGUITools.AddChild ( menu_grid.gameObject,menuTemplate );
				UIToggle uiToggle = go.GetComponent<UIToggle>();
				uiToggle.SetActive (true);

				UILabel bg_lab = uiToggle.FindInChild<UILabel>( "background/label" );
				bg_lab.text = pvo.name;

				UILabel hg_lab = uiToggle.FindInChild<UILabel>( "hightlight/label" );
				hg_lab.text = pvo.name;

				// The lambda captures this iteration's pvo, which is declared inside the loop, so
				// each tab selects its own roulette. If a tab turns on mid-spin, the current
				// selection's toggle is forced back on instead.
				uiToggle.onStateChange = ( bool state )=>{
					if( state )
					{
						if( isPlaying )
						{
							toggleDic [this.pvo.id].value = true;
							return;
						}
						SelectActivity( pvo );
					}
				};

				// Dictionary.Add throws if two roulettes share an id.
				toggleDic.Add( pvo.id,uiToggle );
			}

			// Defaults to the second roulette when there are two or more, otherwise the first;
			// with three entries index 1 is chosen. An empty infoList makes list[0] throw.
			PLuckyRoulette first = list[0];
			if( list.Count > 1)
			{
				first = list[1];
			}

			// Only the mode's field is set here, not this.pvo, so SelectActivity's equality check
			// cannot return early when the toggle selects this roulette.
			GiftLuckyRouletteMode.Instance.currRouletteVO = first;
			toggleDic [first.id].value = true;

			this.menu_grid.Reposition ();
		}

		/**
		 * 选择活动标签
		 */
		private void SelectActivity( PLuckyRoulette pvo )
		{
			// Uses reference equality, so reselecting the active roulette does nothing, and the
			// log timer is not restarted either.
			if (this.pvo == pvo) 
			{
				return;
			}
			this.pvo = pvo;
			GiftLuckyRouletteMode.Instance.StartRandomLogInterval ();
			// When both times are zero, the roulette has no date range and a fixed localized text
			// is shown.
			if (pvo.startTime == 0 && pvo.endTime == 0) {
				this.lab_activity_time.text = LanguageManager.GetWord ("GiftLuckyRouletteView_100");
			} else {
				lab_activity_time.text = string.Format (LanguageManager.GetWord ("GiftLuckyRouletteView_200"), TimeUtil.GetTimeYyyymmdd2( pvo.startTime ),TimeUtil.GetTimeYyyymmdd2( pvo.endTime ) );
			}

			lab_activity_explain.text = pvo.desc;
			updateSurplusLab ();
			resetItems ( pvo.reward );
		}

		private void updateSurplusLab()
		{
			lab_surplus.text = string.Format( LanguageManager.GetWord ("GiftLuckyRouletteView_300"),pvo.count, pvo.sum );
			UpdateTabRedPoint ();
		}

		/// <summary>
		/// 刷新各个标签的活动剩余次数红点
		/// </summary>
		private void UpdateTabRedPoint()
		{
			var tabList = GiftLuckyRouletteMode.Instance.infoList;
			foreach (var vo in tabList)
			{
				// A tab shows its dot while its count is nonzero, except the selected tab, whose
				// dot is always hidden.
				var tips = this.toggleDic [vo.id].FindInChild<UISprite> ("tips");
				NGUITools.SetActive (tips, vo.count != 0);
				if (null != this.pvo && vo.id == this.pvo.id)
				{
					NGUITools.SetActive (tips, false);
				}
			}
		}

		private void resetItems( List<PKeyValue> reward )
		{
			// Counts down: last starts at Count and is decremented before each test, so a Count of
			// 3 visits 2, 1 and 0, and a Count of 0 visits nothing. Entry i goes into child
			// items/reward_i.
			for( int last = reward.Count; --last > -1; )
			{
				PKeyValue pkv = reward[last];
				GameObject itemTemplate = FindChild("items/reward_" + last );
				// AddMissingComponent reuses an existing ItemContainer, so switching tabs refills
				// the same slots.
				ItemContainer item = NGUITools.AddMissingComponent<ItemContainer>( itemTemplate ).initContainer();
				item.transform.localScale = new Vector3( 0.7f, 0.7f, 0.7f );
				item.setGoods( pkv.key,0, true );
				item.setItemCount(pkv.val,  true,  false );
				item.updateGoodsSprite();
			}
		}

		/**
		 * 使用幸运罗盘
		 */
		private void OnTurn( GameObject go )
		{
			if (pvo == null) 
			{
				return;
			}
			if (isPlaying) 
			{
				return;
			}
			// With no spins left, a message is shown and the server is not contacted.
			if (pvo.count == 0) 
			{
				MessageManager.Show( LanguageManager.GetWord ("GiftLuckyRouletteView_400") );
				return;
			}

			GiftLuckyRouletteControl.Instance.SendOpenRoulette (pvo.id);
			// The button stays disabled until OnRotationEnd re-enables it after the 1003 reply has
			// been animated.
			btn_openOne.isEnabled = false;
		}

		private void TurnToIndex( int index )
		{
			isPlaying = true;

			// Each slot spans 36 degrees on top of the 3240-degree base, which is nine full turns.
			// For index 4 the target is (3240 + 144) × -1 = -3384 degrees on z.
			float degreePerItem = 36f;
			float addRotation = degreePerItem * (float)index;
			Vector3 rotation = new Vector3( 0,0,( TURN_ROTATION + addRotation ) * -1);

			Hashtable arg = new Hashtable ();
			arg.Add ("time", 5f);
			arg.Add ("rotation", rotation);
			// iTween calls OnRotationEnd after the 5-second eased rotation finishes.
			arg.Add ("oncomplete", new Action(OnRotationEnd) );
			arg.Add ("easeType", iTween.EaseType.easeOutCubic);

			iTween.RotateTo( this.arrow.gameObject,arg );

			SoundMgr.Instance.PlayUIAudio ("3026",0f,false);
		}

		private void OnRotationEnd()
		{
			SoundMgr.Instance.Stop ("3026",false);
			isPlaying = false;
			btn_openOne.isEnabled = true;
			// Counts down locally through an int so the result is clamped at zero: 5 becomes 4,
			// and 0 stays 0.
			pvo.count = (uint)Math.Max (0, ((int)pvo.count) - 1 );
			updateSurplusLab ();
			// The reward is read from the mode's currReward rather than from the 1003 event
			// parameter.
			Proto.GiftLuckyRouletteOpenMsg_29_36 msg = GiftLuckyRouletteMode.Instance.currReward;
			GiftLuckyRouletteMode.Instance.AddLog (MeVo.instance.Name,msg.goodsid,msg.num);
			UpdateRewardLog ();
			CommonNewItemsAlertView.Instance.addOneGoods (msg.goodsid, msg.num);
			CommonNewItemsAlertView.Instance.setTitle (LanguageManager.GetWord("GiftLuckyRouletteView_500"));
			CommonNewItemsAlertView.Instance.addComplete ();
		}

		/// <summary>
		/// 显示规则
		/// </summary>
		/// <param name="go">Go. 规则说明物件</param>
		private void OnShowPrompt(GameObject go)
		{
			if (pvo == null) 
			{
				return;
			}
			if (isPlaying) 
			{
				return;
			}

			RulesView.instance.ShowWindow ( LanguageManager.GetWord("GiftLuckyRouletteView_600"),pvo.sweetPrompt,null);
		}

		/// <summary>
		/// 刷新中奖记录
		/// </summary>
		private void UpdateRewardLog()
		{
			// Row i shows entry i of rewardLogList; with four entries, rows 0 to 3 show and rows 4
			// and 5 are hidden.
			for (int i = 0; i < 6; i++) 
			{
				RouletteRewardLogItem item = logItemList[i];
				List<RouletteRewardLogVO> list = GiftLuckyRouletteMode.Instance.rewardLogList;
				if( i < list.Count )
				{
					RouletteRewardLogVO vo = list[i];
					item.setInfo( vo );
					item.Show( );
				}
				else
				{
					item.Hide( );
				}
			}
			logGrid.Reposition( );
		}

		public override string url{
			get{ return "UI/GiftLuckyRoulette/GiftLuckyRoulette.assetbundle"; }
		}

		public override bool isDestroy{
			get{ return true; }
		}

		public override ViewLayer layerType{
			get{ return ViewLayer.MiddleLayer; }
		}

		public override void CloseView()
		{
			base.CloseView ();
		}

		private PLuckyRoulette _pvo;
		/// <summary>
		/// Setting this also sets GiftLuckyRouletteMode.currRouletteVO, so the two always refer to
		/// the same roulette.
		/// </summary>
		private PLuckyRoulette pvo{
			get{ return _pvo;}
			set{
				_pvo = value;
				GiftLuckyRouletteMode.Instance.currRouletteVO = _pvo;
			}
		}
		private UILabel lab_activity_time;
		private UILabel lab_activity_explain;
		private UILabel lab_surplus;
		private UIGrid menu_grid;
		private GameObject menuTemplate;
		private Dictionary<uint,UIToggle> toggleDic = new Dictionary<uint, UIToggle>( );
		private Button btn_Pay;
		private Button btn_openOne;
		private UISprite arrow;
		private UIWidgetContainer lab_prompt;
		private UIGrid logGrid;
		private GameObject logTemplate;
		private List<RouletteRewardLogItem> logItemList = new List<RouletteRewardLogItem>( );

		private const int ITEM_NUM = 10;
		/// <summary>
		/// Base rotation in degrees that is added to each slot's offset in TurnToIndex.
		/// </summary>
		private const int TURN_ROTATION = 3240;

		private bool isPlaying = false;

		/// <summary>
		/// Assigning null through the pvo property also clears the mode's currRouletteVO.
		/// </summary>
		public override void Destroy()
		{
			this.toggleDic.Clear( );
			this.logItemList.Clear( );
			this.pvo = null;
		}
	}
}
