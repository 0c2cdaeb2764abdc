/*
 * Draws one tile per TianGong slot and lets the player choose one to act on. Init hides the tile
 * template and wires the buttons. Opening draws the mode's current slots and then asks the server
 * for fresh ones, whose reply comes back through DataUpdated and draws the tiles again. SetItems
 * reuses the tiles it has, clones the template for new slots and keeps the choice in
 * TianGongMode.selectTianGongVO. The picker, level-up and stats buttons open only when a slot is
 * chosen.
 */
namespace com.game.module.tiangong.view
{
    using System.Collections.Generic;
    using com.game.manager;
    using com.game.module.test;
    using com.game.Public.Message;
    using com.game.vo;
    using UnityEngine;

    /// <summary>
    /// The TianGong screen: one tile a slot (TianGongItem), the chosen one highlighted, and the
    /// buttons that open the chosen slot's pet picker, level-up, stats, and the suits list.
    /// </summary>
    public class TianGongView : BaseView<TianGongView>
    {
        private GameObject itemTemplate;
        private readonly List<TianGongItem> items = new List<TianGongItem>();

        public override string url
        {
            get { return "UI/TianGong/TianGongView.assetbundle"; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        protected override void Init()
        {
            // Tiles from an earlier build are dropped, so SetItems clones new ones from this
            // build's template.
            items.Clear();
            itemTemplate = FindChild("grid/item");
            itemTemplate.SetActive(false);
            FindInChild<Button>("btn_close").onClick = go => CloseView();
            // These buttons are routed through OpenForSlot, so a press with no chosen slot does
            // nothing; the suits button needs no slot.
            FindInChild<Button>("btn_select").onClick = go => OpenForSlot(Singleton<TianGongSelectTrumpView>.Instance);
            FindInChild<Button>("btn_levelup").onClick = go => OpenForSlot(Singleton<TianGongLevelUpView>.Instance);
            FindInChild<Button>("btn_property").onClick = go => OpenForSlot(Singleton<TianGongProperty>.Instance);
            FindInChild<Button>("btn_suit").onClick = go => Singleton<TianGongSuitView>.Instance.OpenView();
        }

        protected override void HandleAfterOpenView()
        {
            SetItems();
            Singleton<TianGongControl>.Instance.TiangongInfoReq();
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<TianGongMode>.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<TianGongMode>.Instance.dataUpdated -= DataUpdated;
        }

        /// <summary>The slots came or one changed: the tiles are drawn again; a changed slot closes its picker.</summary>
        public override void DataUpdated(object sender, int code)
        {
            SetItems();
            if (code == TianGongMode.UPDATE_SLOT)
            {
                Singleton<TianGongSelectTrumpView>.Instance.CloseView();
            }
        }

        private void SetItems()
        {
            TianGongMode mode = Singleton<TianGongMode>.Instance;
            for (int i = 0; i < mode.tiangongList.Count; i++)
            {
                if (i >= items.Count)
                {
                    // A tile is cloned only when the list outgrows the tiles. For example, three
                    // slots and two tiles clones one tile, named "3", under the template's parent
                    // grid.
                    GameObject go = NGUITools.AddChild(itemTemplate.transform.parent.gameObject, itemTemplate);
                    go.name = (i + 1).ToString();
                    go.SetActive(true);
                    TianGongItem item = new TianGongItem();
                    item.buildView(go);
                    item.onSelect = Select;
                    items.Add(item);
                }
                items[i].setInfo(mode.tiangongList[i]);
            }
            // With no choice yet, the first slot is chosen, so the slot buttons work right after
            // the list first arrives.
            if (mode.selectTianGongVO == null && mode.tiangongList.Count > 0)
            {
                mode.selectTianGongVO = mode.tiangongList[0];
            }
            foreach (TianGongItem item in items)
            {
                // Tiles are matched to the choice by slot id rather than by object, because
                // SetTianGongList builds new slot objects on each list reply.
                item.selected = mode.selectTianGongVO != null && item.itemVO.pvo.id == mode.selectTianGongVO.pvo.id;
            }
            FindInChild<UIGrid>("grid").Reposition();
        }

        /// <summary>Chooses a slot; a locked one says the level that unlocks it.</summary>
        private void Select(TianGongItem item)
        {
            // For example, a player at level 20 choosing a slot of level 30 sees the unlock word
            // followed by 30, and the earlier choice stays.
            if (MeVo.instance.Level < item.itemVO.tiangongVO.lvl)
            {
                MessageManager.Show(LanguageManager.GetWord("TianGongItem_200") + item.itemVO.tiangongVO.lvl);
                return;
            }
            Singleton<TianGongMode>.Instance.selectTianGongVO = item.itemVO;
            SetItems();
        }

        private void OpenForSlot(IView view)
        {
            if (Singleton<TianGongMode>.Instance.selectTianGongVO != null)
            {
                view.OpenView();
            }
        }
    }
}
