/*
 * Shows the guild's rented trumps in a scrolling grid. Opening the view asks GuildMode for all
 * rents. When GuildMode raises dataUpdated with UPDATE_ALL_RENT, the list is rebuilt from
 * rentTrumps. A hidden template row is cloned as needed, and every row wrapper stays in a list
 * that is reused on later refreshes.
 */
using System.Collections.Generic;
using com.game.module.test;
using Com.Game.Module.Trump;
using PCustomDataType;
using UnityEngine;

namespace Com.Game.Module.Guild
{
public class AllRentView : BaseView<AllRentView> {
    private Button btnClose;
    private UIGrid allRentListGrid;
    private UIScrollView allRentListScrollView;

    private List<TrumpSelectItem> allRentItemList;

    private GameObject allRentItemObj;

    public override ViewLayer layerType
    {
        get { return ViewLayer.MiddleLayer; }
    }

    protected override void Init() {
        btnClose = FindInChild<Button>("btn_close");

        allRentItemList = new List<TrumpSelectItem>();
        allRentListGrid = FindInChild<UIGrid>("ScrolView/grid");
        allRentListScrollView = FindInChild<UIScrollView>("ScrolView");
        // After each grid reposition, the scroll view's position is reset so it matches the new
        // contents.
        allRentListGrid.onReposition += allRentListScrollView.ResetPosition;
        allRentItemObj = allRentListGrid.transform.Find("item").gameObject;
        allRentItemObj.SetActive(false);
        // The template row is wrapped as the first entry, so it receives the first data item
        // instead of serving only as a clone source.
        var trumpSelectItem = new TrumpSelectItem();
        trumpSelectItem.Init(allRentItemObj);
        allRentItemList.Add(trumpSelectItem);
        btnClose.onClick = CloseOnClick;
    }

    private void CloseOnClick(GameObject go) {
        CloseView();
    }

    private void ShowAllRentView() {
        List<PTrump> data = Singleton<GuildMode>.Instance.rentTrumps;
        if (data == null) {
            return;
        }
        // Only missing rows are created. For example, 1 existing row and 4 rents gives 3 clones;
        // fewer rents than rows gives no clones, and no rows are removed.
        int curitemNum = allRentItemList.Count;
        int dataCount = data.Count;
        for (int i = 0; i < dataCount - curitemNum; i++) {
            GameObject allrentItem = Object.Instantiate(allRentItemObj) as GameObject;
            allrentItem.gameObject.name = allRentItemObj.gameObject.name;
            // Parenting the clone under the grid lets Reposition lay it out; the local transform
            // is then reset.
            allrentItem.transform.parent = allRentItemObj.transform.parent.transform;
            allrentItem.transform.localPosition = Vector3.zero;
            allrentItem.transform.localRotation = Quaternion.identity;
            allrentItem.transform.localScale = Vector3.one;

            NGUITools.SetLayer(allrentItem, LayerMask.NameToLayer("NGUI"));
            TrumpSelectItem trumpSelectItem = new TrumpSelectItem();
            trumpSelectItem.Init(allrentItem);
            allRentItemList.Add(trumpSelectItem);
        }

        for (int i = 0; i < allRentItemList.Count; i++) {
            // Rows past dataCount get null. For example, 5 rows and 2 rents sends null to rows 2
            // through 4, which are left from a longer earlier list.
            allRentItemList[i].SetTrumpInfo(i < dataCount ? TrumpLogic.CreateTrumpVo(data[i]) : null, SelectFromMode.AllRentViewMode);
        }
        allRentListGrid.Reposition();
    }

    public override void RegisterUpdateHandler() {
        Singleton<GuildMode>.Instance.dataUpdated += UpdateRentInfoHander;
    }

    public override void CancelUpdateHandler() {
        Singleton<GuildMode>.Instance.dataUpdated -= UpdateRentInfoHander;
    }

    private void UpdateRentInfoHander(object sender, int code) {
        // Other dataUpdated codes are ignored.
        if (code == Singleton<GuildMode>.Instance.UPDATE_ALL_RENT) {
            ShowAllRentView();
        }
    }

    protected override void HandleAfterOpenView() {
        base.HandleAfterOpenView();
    }

    public override void OpenView() {
        base.OpenView();

        // The reply arrives later, through UpdateRentInfoHander.
        Singleton<GuildMode>.Instance.GetAllRents();
    }
}
}
