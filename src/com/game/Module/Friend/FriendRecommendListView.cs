/*
 * Shows a scrollable grid of player entries that is either the nearby list or the latest search
 * result, both read from the FriendMode singleton. Opening the view wires the search button, draws
 * the current list and asks FriendControl for nearby data. FriendMode's dataUpdated event then
 * redraws it, and code 6 switches it into search mode. Search mode lasts until the input's label
 * is emptied or the view closes. Row items are pooled in friendGoList and reused on every redraw,
 * and searches are spaced out by a server-timestamp cooldown kept in timeTemp.
 */
using System;
using System.Collections.Generic;
using com.game.manager;
using com.game.module.test;
using com.game.Public.Message;
using com.game.utils;
using Com.Game.Module.Role;
using UnityEngine;

namespace Com.Game.Module.Friend
{
	public class FriendRecommendListView : BaseView<FriendRecommendListView>
	{
		/// <summary>
		/// Pool of row items that grows to the longest list shown; clearList hides rows but never
		/// removes them.
		/// </summary>
		private List<FriendListItem> friendGoList;
		private UIScrollView scrollView;
		private UIGrid grid;
		private Button btnSearch;
		private UILabel noSearchResult;
		private UIInput txtInput;
		private GameObject noneObj;
		/// <summary>
		/// When true, updateView reads searchResultList instead of nearByList and merges each
		/// result with known friend, nearby and apply records.
		/// </summary>
		private bool isSearching;
		/// <summary>
		/// Server timestamp before which another search is refused; 0 means no cooldown is pending.
		/// </summary>
		private int timeTemp;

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
			this.friendGoList = new List<FriendListItem>();
			this.scrollView = this.FindInChild<UIScrollView>("scrollView");
			this.grid = this.FindInChild<UIGrid>("scrollView/grid");
			// After every grid reposition the scroll view position is reset as well.
			this.grid.onReposition = (UIGrid.OnReposition)Delegate.Combine(this.grid.onReposition, new UIGrid.OnReposition(this.scrollView.ResetPosition));
			this.noSearchResult = this.FindInChild<UILabel>("noSearchResult");
			this.btnSearch = this.FindInChild<Button>("btn_search");
			this.txtInput = this.FindInChild<UIInput>("txt_found");
			// Every text change runs LimitSpecialChar, which leaves search mode once the label is
			// empty.
			txtInput.onChange.Add(new EventDelegate(LimitSpecialChar));
			txtInput.characterLimit = 7;
			this.noneObj = base.FindChild("none");
			noneObj.SetActive(false);
			this.noSearchResult.gameObject.SetActive(false);
			initLabel();
		}
		
		private void initLabel()
		{
			txtInput.defaultText = LanguageManager.GetWord("FriendRecommendListView_100");
		}
		
		private void CloseClick(GameObject go)
		{
			CloseView();
		}
		
		protected override void HandleBeforeCloseView()
		{
			// Clearing the cooldown and search mode means the next open shows the nearby list
			// rather than stale search results.
			timeTemp = 0;
			isSearching = false;
			txtInput.value = string.Empty;
		}
		
		protected override void HandleAfterOpenView()
		{
			btnSearch.onClick = onSearchClick;
			updateView();
			Singleton<FriendControl>.Instance.SendRequestForNearByInfo();
		}
		
		public override void RegisterUpdateHandler()
		{
			Singleton<FriendMode>.Instance.dataUpdated+= FriendDataUpdated;
		}
		
		public override void CancelUpdateHandler()
		{
			Singleton<FriendMode>.Instance.dataUpdated-= FriendDataUpdated;
		}
		
		public void FriendDataUpdated(object sender, int code)
		{
			// Code 3 redraws whichever list is current, and code 6 switches to search results
			// first; other senders or codes are ignored.
			if(sender == Singleton<FriendMode>.Instance && code == 3)
			{
				updateView();
			}else if(sender == Singleton<FriendMode>.Instance && code == 6)
			{
				isSearching = true;
				updateView();
			}
		}
		
		public void updateView()
		{
			// All pooled rows are hidden first and only the first list.Count are shown again, so
			// rows left over from a longer earlier list stay hidden.
			clearList();
			List<PCustomDataType.PRelationNear> list = isSearching ? Singleton<FriendMode>.Instance.searchResultList : Singleton<FriendMode>.Instance.nearByList;
			// A null list leaves every row hidden and noneObj in its previous state.
			if(list != null)
			{
				noneObj.SetActive(list.Count <= 0);
				if(list.Count <= 0)
				{
					noneObj.FindInChild<UILabel>("label").text = isSearching ? LanguageManager.GetWord("FriendRecommendListView_200") : LanguageManager.GetWord("FriendRecommendListView_300");
				}
				for(int i = 0; i< list.Count; i++)
				{
					// Example: with 3 pooled rows and 5 entries, new rows are created for i = 3
					// and 4 and parented to the grid at unit scale.
					if(i >= friendGoList.Count)
					{
						FriendListItem fi = new FriendListItem();
						friendGoList.Add(fi);
						fi.gameObject.transform.parent = this.grid.transform;
						fi.gameObject.transform.localScale = Vector3.one;
					}
					if(isSearching)
					{
						// A search hit is drawn from the first record found: friend list, then
						// nearby list, then apply list, else the raw search entry.
						PCustomDataType.PRelationInfo friend = Singleton<FriendMode>.Instance.findFriend(list[i].roleId);
						PCustomDataType.PRelationNear temp = Singleton<FriendMode>.Instance.findNearByList(list[i].roleId);
						PCustomDataType.PRelationApply apply = Singleton<FriendMode>.Instance.findApplyList(list[i].roleId);
						if(friend != null)
						{
							friendGoList[i].update(friend);
						}else if(temp != null)
						{
							friendGoList[i].update(temp);
						}else if(apply != null)
						{
							friendGoList[i].update(apply);
						}
						else
						{
							friendGoList[i].update(list[i]);
						}
					}else
					{
						friendGoList[i].update(list[i]);
					}
					friendGoList[i].gameObject.SetActive(true);
				}
				scrollView.ResetPosition();
				grid.Reposition();
			}		
		}
		
		private void clearList()
		{
			foreach(FriendListItem fi in friendGoList)
			{
				fi.gameObject.SetActive(false);
			}
		}
		
		private void onSearchClick(GameObject go)
		{
			if(StringUtils.isEmpty (txtInput.value))return;
			if(txtInput.value.Length < 2)
			{
				MessageManager.Show(LanguageManager.GetWord("FriendRecommendListView_400"));
				return;
			}
			// Example: a search at timestamp 100 sets timeTemp to 103, so a click at 101 is
			// refused and the message shows 2.
			if(timeTemp > 0 && timeTemp - com.game.module.SystemData.ServerTime.Instance.Timestamp > 0)
			{
				MessageManager.Show(string.Format(LanguageManager.GetWord("FriendRecommendListView_500"), timeTemp - com.game.module.SystemData.ServerTime.Instance.Timestamp));
				return;
			}
			Singleton<FriendControl>.Instance.SendRequestForSearchRole(txtInput.value);
			timeTemp = com.game.module.SystemData.ServerTime.Instance.Timestamp + 3;
		}

		private void LimitSpecialChar()
		{
			// Clearing the input's label drops search mode and redraws the nearby list.
			if (txtInput.label.text == string.Empty)
			{
				isSearching = false;
				updateView();
				return;
			}
		}
	}
}
