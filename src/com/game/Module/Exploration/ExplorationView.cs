/*
 * Main exploration window with three dungeon cards, refresh and close buttons, an entry counter
 * and a cooldown timer. When it opens, it subscribes to ExplorationMode updates, fills itself from
 * the mode's data and closes ExperienceView. The subscription is removed before close. Every
 * update code leads to updatePanel, and Update redraws the countdown each frame from the mode's
 * end timestamp.
 */
using System.Collections.Generic;
using com.game.Public.Rules;
using com.game.data;
using com.game.manager;
using com.game.module.map;
using com.game.module.SystemData;
using com.game.module.test;
using com.game.Public.Message;
using com.game.utils;
using Proto;
using UnityEngine;

namespace Com.Game.Module.Exploration
{
	public class ExplorationView:BaseView<ExplorationView>
	{
		private Button btn_close;
		private Button btn_refresh;
		private UILabel txtPrice;
		private UILabel txtRule;
		private UILabel txtCount;
		private UILabel txtTimeDesc;
		private UILabel txtTime;
		private List<ExplorationItemView> copyList;
		
		public override string url
		{
			get { return "UI/Exploration/ExplorationView.assetbundle"; }
		}

		public override ViewLayer layerType
		{
			get {  return ViewLayer.MiddleLayer; }
		}

		public override int panelID
		{
			get{ return 40; }
		}

		public override bool isDestroy {
			get {
				return true;
			}
		}
		
		protected override void Init()
		{
			copyList = new List<ExplorationItemView> ();
			// The three cards are bound in a fixed order, and updatePanel fills card i from the
			// message's id i.
			copyList.Add (new ExplorationItemView(NGUITools.FindChild (gameObject, "MianView/copy_1")));
			copyList.Add (new ExplorationItemView(NGUITools.FindChild (gameObject, "MianView/copy_2")));
			copyList.Add (new ExplorationItemView(NGUITools.FindChild (gameObject, "MianView/copy_3")));
			btn_close = NGUITools.FindInChild<Button> (gameObject, "MianView/btn_close");
			btn_refresh = NGUITools.FindInChild<Button> (gameObject, "MianView/btn_refresh");
			txtPrice = NGUITools.FindInChild<UILabel> (gameObject, "MianView/jinbi/num");
			txtRule = NGUITools.FindInChild<UILabel> (gameObject, "MianView/rule");
			txtCount = NGUITools.FindInChild<UILabel> (gameObject, "MianView/count");
			txtTimeDesc = NGUITools.FindInChild<UILabel> (gameObject, "MianView/txt2");
			txtTime = NGUITools.FindInChild<UILabel> (gameObject, "MianView/time");
			// Clicking the rule label opens the rules window for panelID 40.
			NGUITools.FindInChild<UIWidgetContainer> (txtRule.gameObject, string.Empty).onClick = delegate(GameObject go) {
				RulesView.instance.ShowWindow(panelID);
			};
		}

		public void updatePanel ()
		{
			DungeonExplorationMsg_8_30 msg = Singleton<ExplorationMode>.Instance.data;
			// Nothing is drawn until the first full info message has arrived.
			if (msg == null) {
				return;
			}
			txtCount.text = msg.enterCounter + "/" + Singleton<ExplorationMode>.Instance.enterCountMax;
			txtPrice.text = msg.price.ToString ();
			// Refresh is disabled once the entry count reaches the maximum. For example, 10/10
			// disables it.
			NGUITools.SetButtonEnabled (btn_refresh, msg.enterCounter < Singleton<ExplorationMode>.Instance.enterCountMax);
			// Indexes copyList by the position in the id list, so the message must carry no more
			// than three ids.
			for (int i = 0; i < msg.id.Count; i++) {
				copyList[i].updateView(msg.id[i]);
			}

			// The guide button is set only while a pending updateCallback exists. The callback
			// runs once and is then cleared.
			guideButton = null;
			if(updateCallback != null){
			   guideButton = copyList[0].btnFight;
			   updateCallback();
			   updateCallback = null;
			}
		}
		
		protected override void HandleAfterOpenView ()
		{
			Singleton<ExplorationMode>.Instance.dataUpdated += DataUpdated;
			btn_close.onClick = onCloseClick;
			btn_refresh.onClick = onRefreshClick;
			// Draws straight away from any cached data, since an update may have arrived before
			// the subscription.
			updatePanel ();
			Singleton<ExperienceView>.Instance.CloseView();
		}

		protected override void HandleBeforeCloseView ()
		{
			// Unsubscribing here matches the subscription made on open, so a closed view gets no
			// updates.
			Singleton<ExplorationMode>.Instance.dataUpdated -= DataUpdated;
		}

		public override void DataUpdated (object sender, int code)
		{
			if (code == Singleton<ExplorationMode>.Instance.UPDATE_INFO) {
				this.updatePanel();
			}else if(code == Singleton<ExplorationMode>.Instance.UPDATE_LIST){
				this.updatePanel();
			}
		}

		public override void Update ()
		{
			base.Update ();
			int time = Singleton<ExplorationMode>.Instance.endTimestamp - ServerTime.Instance.Timestamp;
			// A positive remaining time shows red mm:ss. Zero or less shows green ready text.
			if (time > 0) {
				txtTimeDesc.text = LanguageManager.GetWord ("ExplorationView_100");
				txtTime.text = string.Format ("[FF0000]{0}[-]", TimeUtil.GetTimeMmss (time));
			} else {
				txtTimeDesc.text = LanguageManager.GetWord("ExplorationView_200");
				txtTime.text =  string.Format ("[03cc04]{0}[-]", LanguageManager.GetWord("ExplorationView_300"));
			}
		}

		private void onCloseClick (GameObject go)
		{
			CloseView();
		}
		
		private void onRefreshClick (GameObject go)
		{
			Singleton<ExplorationMode>.Instance.ApplyExplorationRefresh();
		}

		public override void Destroy ()
		{
			base.Destroy ();
			foreach (ExplorationItemView item in copyList) {
				item.destroy ();
			}
		}


	}
}
