/*
 * Lists team dungeons and starts single or team matching for the selected one. Init wires the
 * buttons and uses the prefab's item as the list template. HandleAfterOpenView refreshes from
 * TeamCopyMode's cached data and asks it for fresh info. After that, dataUpdated codes drive the
 * list, the matching panel and the tips. If nothing is selected, the first open dungeon is
 * selected. A match asks for confirmation when the dungeon's NeedFight exceeds the player's
 * FightPoint.
 */
using com.game.Public.Confirm;
using com.game.module.test;
using System.Collections.Generic;
using com.game.vo;
using PCustomDataType;
using UnityEngine;
using com.game.manager;
using com.game.Public.Rules;
using Com.Game.Module.Trump;
using Com.Game.Module.Guild;
using com.game.consts;
using Com.Game.Module.Waiting;

namespace Com.Game.Module.TeamCopy
{
    public class TeamCopyView : BaseView<TeamCopyView>
    {
        private UILabel labTime;
        private UILabel labTip;
        private Button btnSingleMatch;
        private Button btnMultiMatch;
        private Button btnClose;
        private List<TeamCopyItem> itemList;
        private UIGrid copyListGrid;
        private UIScrollView copyListScrollView;
        private GameObject copyItemObj;
        private GameObject matching;
        private UILabel matchTime;

        /// <summary>
        /// Set by ClickSelectItem, or picked in ShowSelectItem as the first open item; while null,
        /// both match buttons do nothing.
        /// </summary>
        public TeamCopyItem selectCopyItem;

        /// <summary>
        /// Throttles the matching-dots animation to one change per 0.5 seconds.
        /// </summary>
        private float nextTime = 0;

        public override string url
        {
            get
            {
                return "UI/TeamCopy/TeamCopyView.assetbundle";
            }
        }

        /// <summary>
        /// 窗口层级
        /// </summary>
        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.MiddleLayer;
            }
        }

        public override ViewType viewType {
            get
            {
                return ViewType.CityView;
            }
        }

        /// <summary>
        /// Passed to RulesView by the rule button.
        /// </summary>
        public override int panelID
        {
            get
            {
                return 62;
            }
        }

        public override bool isDestroy
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Refuses to open, with an error log, while TeamCopyMatchView is open.
        /// </summary>
        public override void OpenView()
        {
            if (TeamCopyMatchView.Instance.IsOpened)
            {
                Debug.LogError("不能在TeamCopyMatchView打开后再打开TeamCopyView");
                return;
            }
            base.OpenView();
        }

        protected override void Init()
        {
            FindInChild<UIWidgetContainer>("rule").onClick = (go)=> { RulesView.instance.ShowWindow(panelID); };
            btnClose = FindInChild<Button>("btn_close");
            btnSingleMatch = FindInChild<Button>("btn_SingleMatch");
            btnMultiMatch = FindInChild<Button>("btn_MultiMatch");

            btnClose.onClick = CloseOnClick;
            btnSingleMatch.onClick = SingleMatchOnClick;
            btnMultiMatch.onClick = MultiMatchOnClick;
            FindInChild<Button>("btn_trump").onClick = (obj) =>
            {
                TrumpChoiceControl.Instance.OpenTurmpChoiceView(TrumpChoiceType.OnTeamCopy, TrumpChoiceCallBack);
            };
            labTime = FindInChild<UILabel>("num");

            labTip = FindInChild<UILabel>("tip");
            NGUITools.SetActive(labTip, false);

            copyItemObj = FindChild("scrollView/grid/item");
            copyListGrid = FindInChild<UIGrid>("scrollView/grid");
            copyListScrollView = FindInChild<UIScrollView>("scrollView");
            // Each grid reposition also resets the scroll view's position.
            copyListGrid.onReposition = copyListScrollView.ResetPosition;

            matching = FindChild("matching");
            matchTime = FindInChild<UILabel>("matching/time");
            // The matching panel stays hidden until dataUpdated code 2; its cancel button tells
            // TeamCopyMode and hides the panel at once.
            matching.SetActive(false);
            FindInChild<Button>("matching/btn_cel").onClick = (obj) =>
            {
                TeamCopyMode.Instance.CancelMatch();
                matching.SetActive(false);
            };

            InitItemList();
        }

        #region 普通队伍

        /// <summary>
        /// Without a selection nothing happens. If NeedFight exceeds FightPoint, a confirm dialog
        /// is shown with ConfirmSingleMatch as its OK callback; otherwise the match starts
        /// directly.
        /// </summary>
        void SingleMatchOnClick(GameObject go)
        {
            if (selectCopyItem != null)
            {
                if (selectCopyItem.NeedFight > MeVo.instance.FightPoint)
                {
                    ConfirmMgr.Instance.ShowCommonAlert(LanguageManager.GetWord("TeamCopyView_100"), ConfirmMgr.OK_CANCEL, ConfirmSingleMatch, LanguageManager.GetWord("ConfirmView.Ok"), null, LanguageManager.GetWord("ConfirmView.Cancel"));
                }
                else
                {
                    ConfirmSingleMatch();
                }
            }
        }

        void ConfirmSingleMatch()
        {
            // Sends the match request for the selected dungeon id, then shows the waiting view
            // tied to this button.
            TeamCopyMode.Instance.Match(1, (uint)selectCopyItem.TeamCopyVo.id);
            WaitingView.Instance.DelayOpenView(this.btnSingleMatch);
        }

        void MultiMatchOnClick(GameObject go)
        {
            if (selectCopyItem != null)
            {
                if (selectCopyItem.NeedFight > MeVo.instance.FightPoint)
                {
                    ConfirmMgr.Instance.ShowCommonAlert(LanguageManager.GetWord("TeamCopyView_200"), ConfirmMgr.OK_CANCEL, ConfirmMultiMatch, LanguageManager.GetWord("ConfirmView.Ok"), null, LanguageManager.GetWord("ConfirmView.Cancel"));
                }
                else
                {
                    ConfirmMultiMatch();
                }
            }
        }

        void ConfirmMultiMatch()
        {
            // Guards against the selection being gone when this runs as a dialog callback.
            if (selectCopyItem == null) return;

            // Refreshes guild member info, asks whether invites are possible and creates the team
            // for the selected dungeon, then shows the waiting view.
            GuildMode.Instance.CheckMemberInfos();
            TeamCopyMode.Instance.RequestCanInvite((uint)selectCopyItem.TeamCopyVo.id);
            TeamCopyMode.Instance.CreateTeam((uint)selectCopyItem.TeamCopyVo.id);
            WaitingView.Instance.DelayOpenView(this.btnMultiMatch);
        }

        void TrumpChoiceCallBack()
        {

        }

        void CloseOnClick(GameObject go)
        {
            CloseView();
        }
       
        #endregion

        /// <summary>
        /// The item already in the prefab becomes the first entry; UpdateItemList clones it for
        /// more dungeons.
        /// </summary>
        void InitItemList()
        {
            itemList = new List<TeamCopyItem>();
            TeamCopyItem item = NGUITools.AddMissingComponent<TeamCopyItem>(copyItemObj);
            itemList.Add(item);
        }

        /// <summary>
        /// Grows the list to the dungeon count but never shrinks it; surplus items are hidden.
        /// Example: 1 item and 3 dungeons makes 2 clones; a later list of 2 hides the third.
        /// </summary>
        void UpdateItemList()
        {
            List<PTeamDungeon> dungeonList = TeamCopyMode.Instance.dungeonList;
            if (dungeonList == null) return;

            int index = itemList.Count;
            int length = dungeonList.Count;
            for (int i = 0; i < length - index; i++)
            {
                // Each clone goes under the same grid with a reset transform and the NGUI layer,
                // so it renders and lays out like the template.
                GameObject dungeonObj = Instantiate(copyItemObj) as GameObject;
                dungeonObj.transform.parent = copyItemObj.transform.parent.transform;
                dungeonObj.transform.localPosition = Vector3.zero;
                dungeonObj.transform.localRotation = Quaternion.identity;
                dungeonObj.transform.localScale = Vector3.one;
                NGUITools.SetLayer(dungeonObj, LayerMask.NameToLayer("NGUI"));
                TeamCopyItem dungeonItem = NGUITools.AddMissingComponent<TeamCopyItem>(dungeonObj);
                itemList.Add(dungeonItem);
            }

            for (int i = 0; i < itemList.Count; i++)
            {
                if (i < length)
                {
                    itemList[i].Set(dungeonList[i]);
                }
                else
                {
                    itemList[i].gameObject.SetActive(false);
                }
            }
            // Lays out the items before restoring the selection highlight.
            copyListGrid.Reposition();

            ShowSelectItem();

            // Shows remaining and maximum attempts; "[-]" closes the NGUI colour tag the language
            // string opens.
            labTime.text = LanguageManager.GetWord("TeamCopyView_300") + TeamCopyMode.Instance.remainTime + "/" + TeamCopyMode.Instance.maxTime + "[-]";
        }

        /// <summary>
        /// Keeps an existing selection. Otherwise it picks the first item whose IsOpen is true,
        /// then highlights only the selected item. If none is open, nothing is selected or
        /// highlighted.
        /// </summary>
        void ShowSelectItem()
        {
            if (selectCopyItem == null && itemList.Count > 0)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i].IsOpen)
                    {
                        selectCopyItem = itemList[i];
                        break;
                    }
                }
            }

            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].Selected(itemList[i] == selectCopyItem);
            }
        }

        
        /// <summary>
        /// Called with the item the player chose; it replaces the current selection and refreshes
        /// the highlights.
        /// </summary>
        public void ClickSelectItem(TeamCopyItem item)
        {
            selectCopyItem = item;
            ShowSelectItem();
        }

        /// <summary>
        /// While the matching panel is visible, appends (int)Time.time % 4 dots to the label, e.g.
        /// at 6.2 seconds 6 % 4 = 2 dots, cycling 0 to 3.
        /// </summary>
        public override void Update()
        {
            if (matching != null && matching.activeInHierarchy)
            {
                if (Time.time > nextTime)
                {
                    nextTime = Time.time + 0.5f;
                    string word = LanguageManager.GetWord("TeamCopyView_400");
                    int index = (int)Time.time % 4;
                    for (int i = 0; i < index; i++)
                    {
                        word += ".";
                    }
                    matchTime.text = word;
                }
            }
        }

        #region 处理数据改变

        public override void RegisterUpdateHandler()
        {
            // Paired with CancelUpdateHandler so the handler is removed when the view stops
            // listening.
            TeamCopyMode.Instance.dataUpdated += this.UpdateTeamCopyView;
        }

        public override void CancelUpdateHandler()
        {
            TeamCopyMode.Instance.dataUpdated -= this.UpdateTeamCopyView;
        }

        /// <summary>
        /// Code 1 rebuilds the list, 2 and 3 show and hide the matching panel, 9 refreshes the
        /// tips; other codes are ignored.
        /// </summary>
        private void UpdateTeamCopyView(object sender, int code)
        {
            switch(code)
            {
                case 2:
                    matching.SetActive(true);
                    break;
                case 3:
                    matching.SetActive(false);
                    break;
                case 1:
                    UpdateItemList();
                    break;
                case 9:
                    UpdateTip();
                    break;
            }
        }

        protected override void HandleAfterOpenView()
        {
            // Closes ExperienceView and fills the view from cached data before asking TeamCopyMode
            // for fresh info.
            ExperienceView.Instance.CloseView();
            UpdateItemList();
            UpdateTip();
            TeamCopyMode.Instance.GetTeamCopyInfo();
        }

        #endregion

        /// <summary>
        /// When ShowTips is true both match buttons show and the tip label hides; when false the
        /// reverse.
        /// </summary>
        void UpdateTip()
        {
            btnSingleMatch.SetActive(TeamCopyMode.Instance.ShowTips);
            btnMultiMatch.SetActive(TeamCopyMode.Instance.ShowTips);
            NGUITools.SetActive(labTip, !TeamCopyMode.Instance.ShowTips);
        }
    }
}
