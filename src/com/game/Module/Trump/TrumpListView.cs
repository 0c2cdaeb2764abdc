/*
 * Keeps one row per pet in TrumpMode.AllTrumps, cloning rows from a hidden template and reusing
 * them. The rows are filled after the view opens, and again whenever TrumpMode reports a new list
 * or a pet's changed properties. Tapping a row opens TrumpInfoView for that pet's config id.
 */
using System.Collections.Generic;
using com.game.consts;
using com.game.module.test;
using com.game.vo;
using Com.Game.Module.Manager;
using UnityEngine;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The list of the player's pets (a panel of TrumpView): one row each with its icon, name,
    /// level and fight value; a tap opens the pet's info.
    /// </summary>
    public class TrumpListView : BaseView<TrumpListView>
    {
        private GameObject itemTemplate;
        /// <summary>
        /// Grows to the most pets ever shown and never shrinks; rows beyond the current pet count
        /// are hidden.
        /// </summary>
        private readonly List<GameObject> rows = new List<GameObject>();

        protected override void Init()
        {
            rows.Clear();
            itemTemplate = FindChild("grid/item");
            itemTemplate.SetActive(false);
            FindInChild<Button>("btn_close").onClick = delegate { Singleton<TrumpView>.Instance.CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            SetTrumpList();
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<TrumpMode>.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<TrumpMode>.Instance.dataUpdated -= DataUpdated;
        }

        public override void DataUpdated(object sender, int code)
        {
            // UPDATE_ATTR covers every single-pet change, since TrumpMode.UpdateTrump always ends
            // with it.
            if (code == TrumpMode.UPDATE_TRUMP_LIST || code == TrumpMode.UPDATE_ATTR)
            {
                SetTrumpList();
            }
        }

        private void SetTrumpList()
        {
            List<TrumpVo> trumps = Singleton<TrumpMode>.Instance.AllTrumps;
            // Runs to the larger count: with 5 rows and 3 pets, rows 3 and 4 are hidden; with 3
            // rows and 5 pets, two rows are cloned.
            for (int i = 0; i < rows.Count || i < trumps.Count; i++)
            {
                if (i >= rows.Count)
                {
                    rows.Add(NGUITools.AddChild(itemTemplate.transform.parent.gameObject, itemTemplate));
                    rows[i].name = i.ToString();
                }
                rows[i].SetActive(i < trumps.Count);
                if (i < trumps.Count)
                {
                    TrumpVo vo = trumps[i];
                    Singleton<ItemManager>.Instance.InitItemByUId(rows[i], TrumpVo.long2int(vo.Id), ItemType.Trump);
                    NGUITools.FindInChild<UILabel>(rows[i], "name").text = TrumpLogic.GetGradeDes(vo.pTrump.quality, vo.SysTrump.name);
                    NGUITools.FindInChild<UILabel>(rows[i], "lv").text = "Lv." + vo.pTrump.level;
                    NGUITools.FindInChild<UILabel>(rows[i], "fight").text = vo.fight.ToString();
                    // AddMissingComponent keeps one Button on a reused row, and assigning onClick
                    // replaces the old handler; vo is declared inside the loop, so each row opens
                    // its own pet.
                    rows[i].AddMissingComponent<Button>().onClick = delegate { Singleton<TrumpInfoView>.Instance.OpenView(vo.trumpId); };
                }
            }
            FindInChild<UIGrid>("grid").Reposition();
        }
    }
}
