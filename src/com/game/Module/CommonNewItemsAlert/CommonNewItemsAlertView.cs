/*
 * Goods are gathered first, with addOneGoods or setGoodsList, and addComplete then opens the
 * popup. On each opening, HandleAfterOpenView fills one row per gathered entry, reusing rows made
 * on earlier openings and hiding any extra ones. Closing clears the gathered goods but keeps the
 * rows and the title.
 */
using System.Collections.Generic;
using com.game.consts;
using com.game.module.test;
using Com.Game.Module.Manager;
using UnityEngine;

namespace Com.Game.Module.CommonNewItemsAlert
{
    /// <summary>
    /// The "you got these items" popup: the goods given by addOneGoods, each a row (1, 2...) of the
    /// grid with its icon, its name in the colour of its quality and its count, under a title;
    /// addComplete shows them. Closing it empties the list for the next time.
    /// </summary>
    public class CommonNewItemsAlertView : BaseView<CommonNewItemsAlertView>
    {
        /// <summary>
        /// Pairs of goods id and count, in the order added; the same id added twice fills two rows.
        /// </summary>
        private readonly List<KeyValuePair<uint, uint>> goods = new List<KeyValuePair<uint, uint>>();
        /// <summary>
        /// Clones of the template, kept between openings; rows[i] shows goods[i]. The template
        /// itself is never in this list and stays hidden.
        /// </summary>
        private readonly List<GameObject> rows = new List<GameObject>();
        private string title = string.Empty;
        private UILabel titleLabel;
        private UIGrid grid;
        private GameObject template;

        public override string url
        {
            get { return "UI/CommonNewItemsAlert/CommonNewItemsAlertView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.HighLayer; }
        }

        public void setTitle(string title)
        {
            this.title = title;
            // While closed, only the stored title changes; HandleAfterOpenView writes it on the
            // next opening.
            if (IsOpened)
            {
                titleLabel.text = title;
            }
        }

        public void addOneGoods(uint goodsId, uint count)
        {
            goods.Add(new KeyValuePair<uint, uint>(goodsId, count));
        }

        public void addComplete()
        {
            OpenView();
        }

        protected override void Init()
        {
            rows.Clear();
            titleLabel = FindInChild<UILabel>("title");
            grid = FindInChild<UIGrid>("grid");
            template = FindChild("grid/item");
            template.SetActive(false);
            FindInChild<Button>("btn_ok").onClick = delegate { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            titleLabel.text = title;
            for (int i = 0; i < goods.Count; i++)
            {
                // A row is cloned only when the list runs short; with 3 goods and 1 existing row,
                // rows named "2" and "3" are added.
                if (i == rows.Count)
                {
                    GameObject row = NGUITools.AddChild(grid.gameObject, template);
                    row.name = (i + 1).ToString();
                    rows.Add(row);
                }
                uint goodsId = goods[i].Key;
                ItemManager.Instance.InitItem(rows[i], goodsId, GoodsConst.getItemType(goodsId));
                string name;
                Color color;
                GoodsConst.GetNameColor(goodsId, out name, out color);
                UILabel nameLabel = NGUITools.FindInChild<UILabel>(rows[i], "name");
                nameLabel.text = name;
                nameLabel.color = color;
                NGUITools.FindInChild<UILabel>(rows[i], "num").text = goods[i].Value.ToString();
                rows[i].SetActive(true);
            }
            // Leftover rows from a longer earlier list are hidden; 2 goods after 5 leaves rows[2]
            // to rows[4] hidden.
            for (int i = goods.Count; i < rows.Count; i++)
            {
                rows[i].SetActive(false);
            }
            grid.Reposition();
        }

        protected override void HandleBeforeCloseView()
        {
            // The next opening starts from an empty list, so earlier goods do not show twice.
            goods.Clear();
        }

        /// <summary>Adds the goods that the slots show, each with its count.</summary>
        public void setGoodsList(List<ItemContainer> items)
        {
            // Each slot adds its own entry, so two slots with the same goods fill two rows.
            foreach (ItemContainer item in items)
            {
                addOneGoods(item.GoodsId, item.itemCount());
            }
        }
    }
}
