/*
 * Shows ranking reward activities from SysListActivityVo config. It offers a toggle per activity
 * type, a list of rank-range reward rows for the chosen type, and a countdown from RankMode. Init
 * groups all config entries by type and clones one toggle per type, named by the type number.
 * Turning a toggle on parses that name back to pick the list and set curType. The look button maps
 * curType to a TopListView ranking type, opens that view with a flag saying whether the countdown
 * has ended, and then closes itself. Update refreshes the countdown at most about once per second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.game.module.test;
using com.game.manager;
using com.game.data;
using com.game.utils;
using com.game;

namespace Com.Game.Module.TopList
{
	class TopListActivitiesView : BaseView<TopListActivitiesView>
	{
		/// <summary>
		/// Config entries grouped by their type field; each list has at least one entry.
		/// </summary>
		private Dictionary<int, List<SysListActivityVo>> acitivitysDictionary;

		private UILabel labTitle;
		private UILabel labTime;
		private UILabel labInfo;
		private UIGrid grid;
		private UIGrid funGrid;
		private GameObject itemMode;
		public UIToggle btn_activitieMode;

		private ActivitiesType curType;

		private float updateTime;

		/// <summary>
		/// Values are compared against SysListActivityVo.type.
		/// </summary>
		enum ActivitiesType
		{
			ZhanLi = 20002,
			JingJie = 20004,
			DengJi = 20001,
            MeiLi = 20005
		}

		protected override void Init()
		{
			this.FindInChild<UIWidgetContainer>("btn_close").onClick = OnCloseClick;

			labTitle = this.FindInChild<UILabel>("activities/title");
			labTime = this.FindInChild<UILabel>("activities/time");
			labInfo = this.FindInChild<UILabel>("activities/info1");
			this.FindInChild<UIWidgetContainer>("activities/look").onClick = OnLookClick;
			grid = this.FindInChild<UIGrid>("activities/items/grid");
			itemMode = FindChild("activities/items/grid/0");
			grid.onReposition = this.FindInChild<UIScrollView>("activities/items").ResetPosition;
            funGrid = this.FindInChild<UIGrid>("function/grid");
            btn_activitieMode = this.FindInChild<UIToggle>("function/grid/btn");
			btn_activitieMode.SetActive(false);

			acitivitysDictionary = new Dictionary<int, List<SysListActivityVo>>();
			Dictionary<uint, object> listActivitysVo = BaseDataMgr.instance.GetDicByType<SysListActivityVo>();
			foreach (SysListActivityVo temp in listActivitysVo.Values)
			{
                if (!acitivitysDictionary.ContainsKey(temp.type))
                {
					acitivitysDictionary.Add(temp.type, new List<SysListActivityVo>());
                }
                acitivitysDictionary[temp.type].Add(temp);
			}
			InitActivitiesToggle();
		}

        /// <summary>
        /// Toggles are cloned from the hidden template and named by type. Only ZhanLi is switched
        /// on initially. Types other than the three handled here get no label text.
        /// </summary>
        private void InitActivitiesToggle()
        {
			foreach (uint type in acitivitysDictionary.Keys)
			{
				GameObject item = NGUITools.AddChild(funGrid.gameObject, btn_activitieMode.gameObject);
				item.name = type.ToString();
				item.SetActive(true);
				UILabel label = NGUITools.FindInChild<UILabel>(item, "name");
				UIToggle toggle = item.GetComponent<UIToggle>();
				toggle.onStateChange = onToggleChange;
				switch(type)
				{
					case (int)ActivitiesType.ZhanLi:
						label.text = LanguageManager.GetWord("TopListActivitiesView_100");
						toggle.value = true;
						break;
					case (int)ActivitiesType.DengJi:
						label.text = LanguageManager.GetWord("TopListActivitiesView_200");
						break;
					case (int)ActivitiesType.JingJie:
						label.text = LanguageManager.GetWord("TopListActivitiesView_300");
						break;
				}
			}

        }

        private void onToggleChange(bool state)
        {
            if (state)
            {
				// UIToggle.current is the toggle whose state changed; switching a toggle off is
				// ignored above.
				int type = int.Parse(UIToggle.current.name);
                curType = (ActivitiesType)type;
				UpdateItems(acitivitysDictionary[type]);
            }
		}

		/// <summary>
		/// Passes true when the countdown has run out and false while it is still running.
		/// </summary>
		void OnGoToList(GameObject obj, byte type)
		{
            if (RankMode.Instance.CountdownTime > 0)
            {
                TopListView.Instance.OpenView(type, false);
            }
            else
            {
                TopListView.Instance.OpenView(type, true);
            }
            
            CloseView();
		}

		public override void Update()
		{
			if(RankMode.Instance.CountdownTime > 0)
			{
				if (Time.time > updateTime)
				{
					// Throttles the refresh: the next update waits until one second after this
					// one. Once the countdown ends, the fixed text is set every frame.
					updateTime = Time.time + 1;
					labTime.text = TimeUtil.GetTimeDdHhmmss((int)RankMode.Instance.CountdownTime);
				}
			}
			else
			{
				labTime.text = LanguageManager.GetWord("TopListActivitiesView_400");
			}
		}

		/// <summary>
		/// The title and info come from the first entry's type, which is safe because every list
		/// has at least one entry. Rows are reused by their names "0", "1" and so on.
		/// </summary>
		private void UpdateItems(List<SysListActivityVo> listAcitivitys)
		{
			switch(listAcitivitys[0].type)
			{
				case (int)ActivitiesType.ZhanLi:
					labTitle.text = LanguageManager.GetWord("TopListActivitiesView_500");
					labInfo.text = LanguageManager.GetWord("TopListActivitiesView_600");
					break;
				case (int)ActivitiesType.JingJie:
					labTitle.text = LanguageManager.GetWord("TopListActivitiesView_700");
					labInfo.text = LanguageManager.GetWord("TopListActivitiesView_800");
					break;
				case (int)ActivitiesType.DengJi:
					labTitle.text = LanguageManager.GetWord("TopListActivitiesView_900");
					labInfo.text = LanguageManager.GetWord("TopListActivitiesView_1000");
					break;
				default:
					labTitle.text = string.Empty;
					labInfo.text = string.Empty;
					break;
			}
			// Covers both entries and existing rows, so leftover rows get hidden. For example, 3
			// entries and 5 rows leave rows 3 and 4 hidden.
			int count = Mathf.Max(listAcitivitys.Count, grid.transform.childCount);
			for (int i = 0; i < count; i++)
			{
				Transform item = grid.transform.FindChild(i.ToString());

				if (item == null)
				{
					item = NGUITools.AddChild(grid.gameObject, itemMode).transform;
				}

				item.name = i.ToString();

				if (i < listAcitivitys.Count)
				{
					item.gameObject.SetActive(true);
					InitItem(item.gameObject, listAcitivitys[i], (i > 0 ? listAcitivitys[i - 1] : null));
				}
				else 
				{
					item.gameObject.SetActive(false);
				}
			}
			grid.Reposition();
		}

		/// <summary>
		/// The reward string is read as id and count pairs, so 6 ints give 3 items and an odd
		/// trailing int is dropped. The first entry shows a single rank. Later ones show the
		/// previous rank + 1 to this rank, for example 3 then 10 gives "4-10".
		/// </summary>
		private void InitItem(GameObject item, SysListActivityVo sv, SysListActivityVo lastSv)
		{
			int[] rewardItems = StringUtils.GetArrayStringToInt(sv.reward);
			int count = rewardItems.Length / 2;
			NGUITools.FindInChild<UILabel>(item, "value").text = LanguageManager.GetWord("TopListActivitiesView_1100")
																+ (lastSv == null ? sv.rank.ToString() :(lastSv.rank + 1 + "-" + sv.rank)) + LanguageManager.GetWord("TopListActivitiesView_1200");
			for (int i = 0; i < count; i++)
			{
				ItemContainer ItemContainer = NGUITools.AddMissingComponent<ItemContainer>
					(NGUITools.FindChild(item, "item" + i)).initContainer();
				if (ItemContainer != null)
				{
					ItemContainer.setGoods((uint)rewardItems[i * 2], 0, true);
					ItemContainer.setItemCount((uint)rewardItems[i * 2 + 1], true, false);
					ItemContainer.updateGoodsSprite();
                }
			}
		}

		void OnCloseClick(GameObject obj)
		{
			CloseView();
		}

		/// <summary>
		/// Maps DengJi to 1, JingJie to 4, ZhanLi to 2 and MeiLi to 5, with 2 as the default. These
		/// are the type numbers RoleRankView's SetRankTitle handles.
		/// </summary>
		void OnLookClick(GameObject obj)
		{
			byte type = 2;
			switch (curType)
			{
                case ActivitiesType.DengJi:
					type = 1;
					break;
                case ActivitiesType.JingJie:
					type = 4;
					break;
                case ActivitiesType.ZhanLi:
					type = 2;
					break;
                case ActivitiesType.MeiLi:
                    type = 5;
                    break;
			}
			OnGoToList(obj, type);
		}

		public override string url
		{
			get
			{
				return "UI/TopList/TopListActivitiesView.assetbundle";
			}
		}

		public override com.game.module.test.ViewLayer layerType
		{
			get
			{
				return com.game.module.test.ViewLayer.MiddleLayer;
			}
		}

		public override bool isDestroy
		{
			get
			{
				return true;
			}
		}
	}
}
