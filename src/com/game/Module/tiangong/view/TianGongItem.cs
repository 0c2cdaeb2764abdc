/*
 * One slot in a list of entries. It shows the entry's name, level and equipped trump icon, a lock
 * with the unlock level while the player is below the required level, and a selection highlight. A
 * click on the trump icon calls onSelect with this slot, and the owner decides what is selected.
 */
namespace com.game.module.tiangong.view
{
    using com.game.manager;
    using com.game.module.test;
    using com.game.vo;
    using System;
    using UnityEngine;

    public class TianGongItem : SimpleView
    {
        private UISprite suo;
        private UILabel lab_jiesuo;
        private UILabel lab_canSelect;
        /// <summary>
        /// Must be set through setInfo before reset runs, since reset reads its tiangongVO, pvo and
        /// trumpVO.
        /// </summary>
        public TianGongItemVO itemVO { get; set; }
        public TrumpContainer trumpItem;
        private UILabel lab_level;
        private UILabel lab_name;
        public Action<TianGongItem> onSelect;
        private UISprite img_select;
        private bool _selected;

        protected override void Init()
        {
            this.suo = base.FindInChild<UISprite>("suo");
            this.lab_jiesuo = base.FindInChild<UILabel>("suo/lab_jiesuo");
            this.lab_canSelect = base.FindInChild<UILabel>("lab_canSelect");
            this.lab_level = base.FindInChild<UILabel>("lab_level");
            this.lab_name = base.FindInChild<UILabel>("lab_name");
            this.trumpItem = base.FindChild("fabaoItem").AddComponent<TrumpContainer>().initContainer();
            // The selection sprite is looked up inside the trump container, so the highlight moves
            // with the icon.
            this.img_select = this.trumpItem.FindInChild<UISprite>("img_select");
            this.trumpItem.onClick = new UIWidgetContainer.VoidDelegate(this.onSelectClick);
        }

        private void onSelectClick(GameObject go)
        {
            if (this.onSelect != null)
            {
                this.onSelect(this);
            }
        }

        /// <summary>
        /// Rebuilds the whole slot from itemVO. For example, a player at level 30 and a required
        /// level of 40 shows the lock, with the localized text followed by 40, and hides the name,
        /// level and hint.
        /// </summary>
        public void reset()
        {
            this.lab_name.text = this.itemVO.tiangongVO.name;
            this.lab_level.text = "Lv." + this.itemVO.pvo.lvl;
            if (MeVo.instance.Level < this.itemVO.tiangongVO.lvl)
            {
                NGUITools.SetActive(this.suo, true);
                NGUITools.SetActive(this.lab_name, false);
                NGUITools.SetActive(this.lab_level, false);
                NGUITools.SetActive(this.lab_canSelect, false);
                this.lab_jiesuo.text = LanguageManager.GetWord("TianGongItem_200") + this.itemVO.tiangongVO.lvl;
            }
            else
            {
                NGUITools.SetActive(this.suo, false);
                NGUITools.SetActive(this.lab_name, true);
                NGUITools.SetActive(this.lab_level, true);
                // An unlocked slot with no trump shows the can-select hint and clears the icon
                // with id 0.
                if (this.itemVO.trumpVO == null)
                {
                    NGUITools.SetActive(this.lab_canSelect, true);
                    this.trumpItem.setTrumpId(0);
                }
                else
                {
                    NGUITools.SetActive(this.lab_canSelect, false);
                    this.trumpItem.setTrumpId(this.itemVO.trumpVO.trumpId);
                }
            }
            // Applies the stored selection here too, so a value set before the sprite existed
            // still shows.
            NGUITools.SetActive(this.img_select, this._selected);
        }

        public void setInfo(TianGongItemVO vo)
        {
            this.itemVO = vo;
            this.reset();
        }

        /// <summary>
        /// The setter may run before Init has found img_select, hence the check. The value is kept
        /// and applied by the next reset.
        /// </summary>
        public bool selected
        {
            get
            {
                return this._selected;
            }
            set
            {
                this._selected = value;
                if (this.img_select)
                {
                    NGUITools.SetActive(this.img_select, this._selected);
                }
            }
        }
    }
}
