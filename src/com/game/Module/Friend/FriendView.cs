/*
 * Hosts three friend tabs whose toggles each open one of MyFriendListView, FriendRecommendListView
 * and FriendApplyListView, which Init binds to child objects of this view. OpenView stores the
 * requested tab and switchTab sets the matching toggle; its state change then opens that sub-view
 * and closes the other two. Init also hands the hidden child "1" to FriendListItem as its shared
 * template. Closing this view closes all three sub-views, Destroy clears them, and each Update
 * shows or hides the apply tab's tips marker from FriendMode.ShowTips.
 */
using com.game.manager;
using com.game.module.test;
using Com.Game.Module.Role;
using UnityEngine;
namespace Com.Game.Module.Friend
{
	public class FriendView : BaseView<FriendView>
	{
		public override string url
		{
			get
			{
				return "UI/Friend/FriendView.assetbundle";
			}
		}
		public override int panelID
		{
			get
			{
				return 1;
			}
		}
		public override ViewLayer layerType
		{
			get
			{
				return ViewLayer.MiddleLayer;
			}
		}
		public override bool IsFullUI
		{
			get
			{
				return false;
			}
		}
		public override bool isDestroy
		{
			get
			{
				return true;
			}
		}
		private UIToggle current;
		private UIToggle btnMyFriend;
		private UIToggle btnFriendRecommend;
		private UIToggle btnFriendApply;
		private Button btnClose;
		private UISprite hhhdApply;
		/// <summary>
		/// Tab requested by the last OpenView(type); switchTab reads it.
		/// </summary>
		private FriendViewType type;
		
		public void OpenView(FriendViewType type)
		{
			this.type = type;
			// An already open view only changes tab; otherwise base.OpenView opens it and
			// HandleAfterOpenView selects the tab.
			if (IsOpened)
			{
				switchTab ();
			}else{
				base.OpenView();
			}
		}
		
		public override void Destroy()
		{
			Singleton<MyFriendListView>.Instance.Clear();
			Singleton<FriendApplyListView>.Instance.Clear();
			Singleton<FriendRecommendListView>.Instance.Clear();
		}
		
		protected override void Init()
		{
			// The template is hidden so that only copies placed in the lists are visible.
			FriendListItem.templateGo = this.FindChild("1");
			FriendListItem.templateGo.SetActive(false);
			btnMyFriend = FindInChild<UIToggle>("function/btn_menu_1");
			btnFriendRecommend = FindInChild<UIToggle>("function/btn_menu_2");
			btnFriendApply = FindInChild<UIToggle>("function/btn_menu_3");
			btnMyFriend.onStateChange = OnToggleChange;
			btnFriendRecommend.onStateChange = OnToggleChange;
			btnFriendApply.onStateChange = OnToggleChange;
			hhhdApply = this.FindInChild<UISprite>("function/btn_menu_3/tips");
			hhhdApply.gameObject.SetActive(false);
			btnClose = this.FindInChild<Button>("btn_close");
			btnClose.onClick = CloseClick;
			// Sub-views are bound to their children here; only the MyFriend child starts active.
			Singleton<MyFriendListView>.Instance.gameObject = FindChild("MyFirend");
			Singleton<FriendRecommendListView>.Instance.gameObject = FindChild("FirendRecommend");
			Singleton<FriendApplyListView>.Instance.gameObject = FindChild("FirendApply");
			Singleton<MyFriendListView>.Instance.gameObject.SetActive(true);
			Singleton<FriendRecommendListView>.Instance.gameObject.SetActive(false);
			Singleton<FriendApplyListView>.Instance.gameObject.SetActive(false);
			
			this.initLabel();
		}
		
		private void initLabel()
		{
		}
		
		protected override void HandleAfterOpenView()
		{
			switchTab ();	
		}
		
		private void switchTab ()
		{
			// Setting a toggle's value fires onStateChange, which reaches updateToggle and opens
			// the sub-view; an unlisted type changes nothing.
			switch (type) {
				case FriendViewType.MyFriend:
					btnMyFriend.value = true;
					break;
				case FriendViewType.FriendRecommend:
					btnFriendRecommend.value = true;
					break;
				case FriendViewType.FriendApply:
					btnFriendApply.value = true;
					break;
			}
		}
		
		protected override void HandleBeforeCloseView()
		{
			// Closing each sub-view also runs its own close handling, for example
			// FriendRecommendListView resetting its search state.
			Singleton<MyFriendListView>.Instance.CloseView();
			Singleton<FriendApplyListView>.Instance.CloseView();
			Singleton<FriendRecommendListView>.Instance.CloseView();
		}
		
		public override void RegisterUpdateHandler()
		{
			Singleton<FriendMode>.Instance.dataUpdated+= FriendDataUpdated;
		}
		
		public override void CancelUpdateHandler()
		{
			Singleton<FriendMode>.Instance.dataUpdated-= FriendDataUpdated;
		}
		
		public override void Update()
		{
			// Runs every frame, so the marker follows ShowTips without waiting for a data event.
			hhhdApply.gameObject.SetActive(Singleton<FriendMode>.Instance.ShowTips);
		}
		
		public void FriendDataUpdated(object sender, int code)
		{
			
		}
		
		private void OnToggleChange (bool state)
		{
			// Only the toggle turning on acts; the one turning off also reports here with false
			// and is ignored.
			if (state) {
				updateToggle(UIToggle.current);		
			}
		}
		
		/// <summary>
		/// Opens the sub-view for t and closes the other two, unless t equals current and force is
		/// false.
		/// </summary>
		private void updateToggle(UIToggle t, bool force = false)
		{
			if(t == btnMyFriend)
			{
				if(force || (current != btnMyFriend))
				{
					Singleton<MyFriendListView>.Instance.OpenView();
					Singleton<FriendRecommendListView>.Instance.CloseView();
					Singleton<FriendApplyListView>.Instance.CloseView();
				}
			}else if(t == btnFriendRecommend)
			{
				if(force || (current != btnFriendRecommend))
				{
					Singleton<MyFriendListView>.Instance.CloseView();
					Singleton<FriendRecommendListView>.Instance.OpenView();
					Singleton<FriendApplyListView>.Instance.CloseView();
				}
			}else if(t == btnFriendApply)
			{
				if(force || (current != btnFriendApply))
				{
					Singleton<MyFriendListView>.Instance.CloseView();
					Singleton<FriendRecommendListView>.Instance.CloseView();
					Singleton<FriendApplyListView>.Instance.OpenView();
				}
			}
		}
		
		private void CloseClick(GameObject go)
		{
			CloseView();
		}
	}
}
