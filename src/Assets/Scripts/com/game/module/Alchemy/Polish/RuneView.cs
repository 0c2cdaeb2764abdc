/*
 * Runs the equipment rune screen. It shows a column of up to six pieces of equipment, five rune
 * holes for the selected piece, the bag runes that fit that piece, and a tips panel with an
 * inlay/remove button and an upgrade button. Init binds the widgets once. On open, the bag runes
 * are cached in allRune and the equipment column is built; selecting a piece redraws its holes and
 * the list of fitting bag runes. Picking a hole or a bag rune stores its toggle in curEquipRune or
 * curUnEquipRune and fills the tips panel, and the buttons send requests based on whichever of the
 * two is set. A RuneMode update rebuilds the whole screen from fresh bag data and closes the tips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.game.data;
using com.game.manager;
using Com.Game.Module.Manager;
using Com.Game.Module.Role;
using com.game.Public.Message;
using com.game.Public.Rules;
using com.game.utils;
using com.game.vo;
using com.game.module.test;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.com.game.module.Alchemy.Polish
{
    /// <summary>
    /// 装备仪式
    /// </summary>
    class RuneView : BaseView<RuneView>
    {

        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        /// <summary>
        /// The panel id is also the key passed to RulesView when the rule label is clicked.
        /// </summary>
        public override int panelID
        {
            get { return 52; }
        }

        public override bool isDestroy
        {
            get { return false; }
        }

        //-------------------------------//
        private GameObject tipsObj;
        /// <summary>
        /// Template rune cell (grid child "1"), cloned when a fitting rune's index is past the
        /// grid's current child count.
        /// </summary>
        private GameObject runeGridItemBase;
        /// <summary>
        /// Six equipment slots, found or cloned in Init; initEquipList hides the slots beyond the
        /// equipment count.
        /// </summary>
        private GameObject[] equipObjList;
        /// <summary>
        /// Sized to the full equipment list, so entries past the sixth slot stay null.
        /// </summary>
        private ItemContainer[] equipIcList;
        /// <summary>
        /// Indexed like allRune after sorting; a rune that does not fit the selected equipment
        /// leaves a null entry at its index.
        /// </summary>
        private ItemContainer[] runeIcList;

        private ItemContainer icTips;
        /// <summary>
        /// Its label switches between the inlay text and the remove text in showRuneTips, matching
        /// the branch onBtnOprateClick will take.
        /// </summary>
        public Button btnOprate;
        /// <summary>
        /// Hidden in showRuneTips for runes at level 10 or above.
        /// </summary>
        private Button btnUp;

        /// <summary>
        /// 符文格子
        /// </summary>
        private GameObject[] runeHoleList;

        /// <summary>
        /// Reset to its start position after every rebuild of the bag rune list.
        /// </summary>
        private UIScrollView runeScrollView;
        private UIGrid equipGrid;
        private UIGrid runeGrid;

        UILabel txtEquipName;
        UILabel txtRuneLimit;
        UILabel txtTipsRuneName;
        UILabel txtTipsRuneDesc;
        UILabel txtTipsRuneAttr;
        UILabel txtRule;
        /// <summary>
        /// Toggle of the selected bag rune; its GameObject name holds the bag instance id. Both
        /// buttons check it before curEquipRune.
        /// </summary>
        public UIToggle curUnEquipRune = null;
        /// <summary>
        /// 当前选中的已装符文
        /// </summary>
        public UIToggle curEquipRune = null;
        

        /// <summary>
        /// Instance id of the equipment being edited, parsed from the selected slot's name; 0 means
        /// none and is restored on close.
        /// </summary>
        public uint curSelectEquipId
        {
            get;
            private set;
        }

        /// <summary>
        /// Bag runes cached from GoodsMode and read by the equipment column, the hole states and
        /// the bag rune list, so it must be loaded before any of them run; set to null on close.
        /// </summary>
        List<PCustomDataType.PGoods> allRune;

        /// <summary>
        /// Binds widgets once: the rule label, the tips panel (hidden until a rune is picked), the
        /// six equipment slots and the five rune holes, whose toggles all report to
        /// onRuneHoleStateChange.
        /// </summary>
        protected override void Init()
        {

            txtRule = FindInChild<UILabel>("rule");
            NGUITools.FindInChild<UIWidgetContainer>(txtRule.gameObject, string.Empty).onClick = (GameObject obj1) =>
            {
                RulesView.instance.ShowWindow(this.panelID);
            };

            tipsObj = FindChild("tips");
            icTips = NGUITools.AddMissingComponent<ItemContainer>(NGUITools.FindChild(this.tipsObj, @"item")).initContainer();
            icTips.setTipsActive(false);
            txtTipsRuneName = NGUITools.FindInChild<UILabel>(this.tipsObj, "name");
            txtTipsRuneDesc = NGUITools.FindInChild<UILabel>(this.tipsObj, "desc");
            txtTipsRuneAttr = NGUITools.FindInChild<UILabel>(this.tipsObj, "attr");
            btnOprate = NGUITools.FindInChild<Button>(this.tipsObj, "btn_2");
            btnUp = NGUITools.FindInChild<Button>(this.tipsObj, "btn_1");
            NGUITools.FindInChild<Button>(this.tipsObj, "btn_close").onClick = onTipsCloseClick;

            this.tipsObj.SetActive(false);

            equipObjList = new GameObject[6];
            for (int i = 0; i < equipObjList.Length; i++)
            {
                // Slots are named "1" to "6" under equipList; a missing slot is cloned from slot
                // 0, placed beside it and given its number as name.
                GameObject go = FindChild("equipList/" + (i + 1));
                if (go == null)
                {
                    equipObjList[i] = Instantiate(equipObjList[0]) as GameObject;
                    equipObjList[i].transform.parent = equipObjList[0].transform.parent;
                    equipObjList[i].transform.localScale = Vector3.one;
                    equipObjList[i].transform.localPosition = Vector3.zero;
                    equipObjList[i].name = (i + 1).ToString();
                }
                else
                {
                    equipObjList[i] = go;
                }
                equipObjList[i].SetActive(true);

            }


            equipGrid = FindInChild<UIGrid>("equipList");
            // Lays the slots out after any cloning.
            equipGrid.Reposition();

            txtEquipName = FindInChild<UILabel>("info/name");
            txtRuneLimit = FindInChild<UILabel>("info/txt1");


            this.runeScrollView = FindInChild<UIScrollView>(@"down/scrollView");
            this.runeGrid = FindInChild<UIGrid>("down/scrollView/Grid");
            this.runeGridItemBase = this.FindChild("down/scrollView/Grid/1");

            runeHoleList = new GameObject[5];
            for (int i = 0; i < runeHoleList.Length; i++)
            {
                // Holes are children "1" to "5" of "five"; their array index matches the
                // zero-based hole index from RuneMode.getRuneHoleIndex.
                runeHoleList[i] = this.FindChild("five/" + (i + 1));
                runeHoleList[i].GetComponent<UIToggle>().onStateChange = onRuneHoleStateChange;
            }

            btnOprate.onClick = onBtnOprateClick;
            btnUp.onClick = onBtnUpClick;

        }



        protected override void HandleAfterOpenView()
        {
            // Bag runes are loaded before the column is built because showEquipListItem passes
            // allRune to the inlay check.
            this.allRune = Singleton<GoodsMode>.Instance.GetPGoodsByType(GoodsMode.GoodsType.Rune);
            initEquipList();
            if (equipGrid.transform.childCount > 0)
            {
                equipGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                //设置首次选中
                if (this.curSelectEquipId == 0)
                {
                    // Parses the first slot's name, which showEquipListItem set to that
                    // equipment's instance id.
                    this.curSelectEquipId = uint.Parse(equipGrid.transform.GetChild(0).name);
                }
            }
        }



        protected override void HandleBeforeCloseView()
        {
            // Clears the selection and the cached runes so the next open starts again from the
            // first equipment.
            curUnEquipRune = null;
            curEquipRune = null;
            curSelectEquipId = 0;
            allRune = null;
        }

        public override void RegisterUpdateHandler()
        {
            // Both models report through DataUpdated; CancelUpdateHandler removes exactly the same
            // pair.
            Singleton<GoodsMode>.Instance.dataUpdated += DataUpdated;
            Singleton<RuneMode>.Instance.dataUpdated += this.DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<GoodsMode>.Instance.dataUpdated -= DataUpdated;
            Singleton<RuneMode>.Instance.dataUpdated -= this.DataUpdated;
        }

        /// <summary>
        /// A bag update only refreshes the cached rune list. The screen is redrawn from the bag when
        /// RuneMode reports a change, which a bag update raises before its own notice.
        /// </summary>
        public override void DataUpdated(object sender, int code)
        {

            //更新拥有符文
            if (sender == Singleton<GoodsMode>.Instance && code == Singleton<GoodsMode>.Instance.UPDATE_GOODS)
            {
                this.allRune = Singleton<GoodsMode>.Instance.GetPGoodsByType(GoodsMode.GoodsType.Rune);
            }

            if (sender == Singleton<RuneMode>.Instance)//装备符文
            {
                // allRune is refreshed before the redraw because initEquipList, showOwnRune and
                // showEquipDetails all read it. The tips are closed since the toggles they refer
                // to have just been redrawn.
                this.allRune = Singleton<GoodsMode>.Instance.GetPGoodsByType(GoodsMode.GoodsType.Rune);
                initEquipList();
                showOwnRune();
                showEquipDetails(Singleton<RoleMode>.Instance.getEquipById(this.curSelectEquipId));
                onTipsCloseClick(null);
            }





        }


        /// <summary>
        /// 显示所有可装备的装备
        /// </summary>
        private void initEquipList()
        {
            // Sorted by RuneMode.equipSort so slot i shows list[i]; with more than six pieces of
            // equipment the rest are not shown.
            List<PCustomDataType.PGoods> list = Singleton<RoleMode>.Instance.getCommonEquipList();
            list.Sort(RuneMode.equipSort);
            equipIcList = new ItemContainer[list.Count];

            GameObject itemObj;
            for (int i = 0; i < equipObjList.Length; i++)
            {
                itemObj = equipObjList[i];
                if (i >= list.Count)//装备数不够则隐藏
                {
                    itemObj.SetActive(false);
                    continue;
                }

                itemObj.SetActive(true);
                equipIcList[i] = showEquipListItem(itemObj, list[i]);
            }
        }

        /// <summary>
        /// 显示装备列表的单个物品
        /// </summary>
        /// <param name="go"></param>
        /// <param name="pgoods"></param>
        /// <returns></returns>
        private ItemContainer showEquipListItem(GameObject go, PCustomDataType.PGoods pgoods)
        {
            // A null slot or null goods gives a null container and changes nothing.
            if (go == null || pgoods == null) return null;
            go.SetActive(true);
            SysEquipVo equipVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(pgoods.goodsId);

            UILabel txtPos;
            // The position name comes from the language key "Equip.Pos" plus the equipment's
            // position, and is written to both the normal and the selected label.
            string pos = LanguageManager.GetWord("Equip.Pos" + equipVo.pos);
            NGUITools.FindInChild<UILabel>(go, "posName1").text = pos;
            txtPos = NGUITools.FindInChild<UILabel>(go, "select/posName2");
            txtPos.text = pos;
            ItemContainer itemContainer = NGUITools.AddMissingComponent<ItemContainer>(NGUITools.FindChild(go, @"equip")).initContainer();
            itemContainer.setTipsActive(false);
            itemContainer.setGoods(pgoods.goodsId, pgoods.id, true);
            itemContainer.updateGoodsSprite();
            // The icon's collider is turned off so the icon itself takes no clicks.
            itemContainer.GetComponent<BoxCollider>().enabled = false;
            // The slot is renamed to the equipment's instance id; onEquipSelectChange and
            // HandleAfterOpenView parse it back with uint.Parse.
            go.name = pgoods.id.ToString();
            go.GetComponent<UIToggle>().onStateChange = onEquipSelectChange;
            //装备上的符文
            List<uint> runeIds = pgoods.equip[0].gemList;
            UISprite spr;
            int i;
            SysItemVo runeItem;
            // All five hole icons are cleared first, so holes emptied since the last draw show
            // nothing.
            for (i = 0; i < 5; i++)
            {
                spr = NGUITools.FindInChild<UISprite>(go, @"runes/" + (i + 1) + "/icon");
                spr.spriteName = string.Empty;
            }

            int allRuneLv = 0;
            foreach (uint id in runeIds)
            {
                runeItem = BaseDataMgr.instance.GetDataById<SysItemVo>(id);
                // The level total sums template levels; for example, runes of level 3 and 4 give
                // 7.
                allRuneLv += runeItem.lvl;

                // getRuneHoleIndex is zero-based while the children are named from 1, hence the
                // +1: index 2 draws into runes/3.
                i = Singleton<RuneMode>.Instance.getRuneHoleIndex(runeItem) + 1;

                spr = NGUITools.FindInChild<UISprite>(go, @"runes/" + i + "/icon");
                spr.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
                spr.spriteName = runeItem.icon.ToString();
            }

            UILabel txtAllRuneLv;

            txtAllRuneLv = NGUITools.FindInChild<UILabel>(go, "select/desc2");
            // The same level-total text goes to both the normal and the selected label.
            pos = string.Format(LanguageManager.GetWord("RuneView_100"), allRuneLv);
            NGUITools.FindInChild<UILabel>(go, "desc1").text = pos;
            txtAllRuneLv.text = pos;


            // The red dot shows when RuneMode reports either an upgradable inlaid rune or a bag
            // rune that can be inlaid on this equipment.
            NGUITools.FindChild(go, "hhhd").SetActive(Singleton<RuneMode>.Instance.checkEquipHasRuneCanUp(pgoods) || Singleton<RuneMode>.Instance.checkEquipCanInlayRune(pgoods, allRune));

            return itemContainer;
        }

        /// <summary>
        /// 切换选中的装备
        /// </summary>
        /// <param name="state"></param>
        private void onEquipSelectChange(bool state)
        {
            // Only the toggle that turns on acts. It reads the equipment id from the slot name,
            // redraws the fitting bag runes and the holes, then closes any open tips.
            if (state)
            {
                curSelectEquipId = uint.Parse(UIToggle.current.gameObject.name);
                showOwnRune();
                showEquipDetails(Singleton<RoleMode>.Instance.getEquipById(curSelectEquipId));
                onTipsCloseClick(null);
            }
        }

        /// <summary>
        /// 显示装备详细信息
        /// </summary>
        /// <param name="equip"></param>
        private void showEquipDetails(PCustomDataType.PGoods equip)
        {
            // A null equipment leaves the previous details on screen. The method works in two
            // passes: first all five holes are reset to an empty state, then each inlaid rune
            // fills the hole RuneMode assigns to its template.
            if (equip == null) return;
            SysEquipVo equipVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(equip.goodsId);


            // The name is coloured by equipment colour and followed by the strengthen level in
            // yellow, such as "+5".
            txtEquipName.text = string.Format("{0} {1}", ColorUtils.GetEquipColor(equip.equip[0].color, equipVo.name),
                ColorUtils.GetColorText("[FED600]", "+" + equip.equip[0].stren));
            // Position 0 asks RuneMode for the equipment's overall limit text; the holes below
            // pass 1 to 5.
            txtRuneLimit.text = string.Format(LanguageManager.GetWord("RuneView_200"), Singleton<RuneMode>.Instance.getRuneLimitDesc(equipVo.pos, 0));

            //装备能镶嵌符文的空位
            List<byte> canInlayHoleLst = Singleton<RuneMode>.Instance.getEquipCanInlayHoleList(equip, allRune);

            UILabel txtTip;
            UILabel txtTitle;
            // Reset pass: count cleared, colour border hidden, position marker shown, red dot and
            // collider off. Holes listed in canInlayHoleLst get green text and the others grey.
            for (byte i = 0; i < this.runeHoleList.Length; i++)
            {
                //镶嵌数据设置
                ItemContainer itemContainer = this.runeHoleList[i].GetComponent<ItemContainer>();
                if (itemContainer != null)
                {
                    itemContainer.highLight = null;//去除背景框
                    itemContainer.setItemCount(0, true);
                    NGUITools.SetActive(itemContainer.spriteColorBorder, false);//去除符文属性道具背景框；
                    itemContainer.transform.FindChild("pos").gameObject.SetActive(true);
                }
                NGUITools.FindChild(this.runeHoleList[i], "hhhd").SetActive(false);
                // With the collider off, an empty hole cannot be selected; the fill pass turns it
                // back on.
                this.runeHoleList[i].GetComponent<BoxCollider>().enabled = false;

                //属性定位描述
                txtTip = NGUITools.FindInChild<UILabel>(this.runeHoleList[i], "attrs");
                txtTitle = NGUITools.FindInChild<UILabel>(this.runeHoleList[i], "attrs/title");
                if (canInlayHoleLst.Contains(i))
                {
                    txtTip.text = string.Format("[03cc04]{0}[-]", LanguageManager.GetWord("RuneView_300"));
                    txtTitle.text = string.Format("[03cc04]{0}[-]", Singleton<RuneMode>.Instance.getRuneLimitDesc(equipVo.pos, i + 1));
                }
                else
                {
                    txtTip.text = string.Format("[a3a3a3]{0}[-]", LanguageManager.GetWord("RuneView_400"));
                    txtTitle.text = string.Format("[a3a3a3]{0}[-]", Singleton<RuneMode>.Instance.getRuneLimitDesc(equipVo.pos, i + 1));
                }
            }


            int runeTotalLv = Singleton<RuneMode>.Instance.getEquipTotalRuneLv(equip);
            float ratio = Singleton<RuneMode>.Instance.getRuneAttrAddRatio(runeTotalLv);
            // Cap on the summed rune level for the next-tier preview.
            int maxRuneTotalLv = 50;

            //符文等级
            SysItemVo runeItem;
            ItemContainer itemContainer2 = null;
            // Fill pass: for each inlaid rune template, its hole gets the icon, the collider, the
            // red dot and the attribute text.
            foreach (uint id in equip.equip[0].gemList)
            {
                runeItem = BaseDataMgr.instance.GetDataById<SysItemVo>(id);
                // The zero-based hole index is used directly to index runeHoleList.
                int index = Singleton<RuneMode>.Instance.getRuneHoleIndex(runeItem);

                //镶嵌数据设置
                itemContainer2 = NGUITools.AddMissingComponent<ItemContainer>(this.runeHoleList[index]).initContainer();
                if (itemContainer2.highLight != null)
                {
                    NGUITools.SetActive(itemContainer2.highLight, true);
                    // An existing highlight is switched on but made fully transparent, then
                    // dropped from the container.
                    itemContainer2.highLight.alpha = 0;
                }
                itemContainer2.highLight = null;//因底图作用背景框作用去除符文本身自带背景框
                NGUITools.SetActive(itemContainer2.spriteColorBorder, true);
                itemContainer2.setTipsActive(false);
                // Holes hold the template id with instance id 0, which is why
                // onRuneHoleStateChange passes GoodsId to showRuneTips with isUesd true.
                itemContainer2.setGoods((uint)runeItem.id, 0u, true);
                itemContainer2.updateGoodsSprite();
                itemContainer2.GetComponent<BoxCollider>().enabled = true;
                itemContainer2.transform.FindChild("pos").gameObject.SetActive(false);


                //符文属性文本设置                
                int[] values = StringUtils.GetArrayStringToInt(runeItem.attr);
                // The toggle's active sprite is the container's highlight sprite, so selecting a
                // hole lights it.
                itemContainer2.GetComponent<UIToggle>().activeSprite = itemContainer2.spriteHightlight;



                // The per-hole red dot comes from checkRuneCanUp on the rune template id.
                NGUITools.FindChild(this.runeHoleList[index], "hhhd").SetActive(Singleton<RuneMode>.Instance.checkRuneCanUp(id));
                string txtValue = string.Empty;
                // values[0] is the attribute type named by VoUtils.GetRoleAttr and values[1] is
                // its base amount. The green part is the bonus from the total-level ratio: a base
                // of 120 with a ratio of 0.05 shows +6 (5%).
                txtValue += string.Format("{0}：+{1}", VoUtils.GetRoleAttr(values[0]), values[1]);
                txtValue += "   [03cc04]" + string.Format("+{0}（{1}%）", Mathf.Round(values[1] * ratio), ratio * 100) + "[-]";

                //添加文本属性
                txtTip = NGUITools.FindInChild<UILabel>(this.runeHoleList[index], "attrs");
                txtTitle = NGUITools.FindInChild<UILabel>(this.runeHoleList[index], "attrs/title");
                txtTip.text = txtValue;
                // These texts replace the grey or green texts set for this hole in the reset pass.
                txtTitle.text = ColorUtils.GetEquipColor(runeItem.color, runeItem.name);
            }


            this.FindInChild<UILabel>(@"lv/txtLv").text = string.Format(LanguageManager.GetWord("RuneView_500"), runeTotalLv);
            this.FindInChild<UILabel>(@"lv/num").text = string.Format("{0}%", ratio * 100);

            int runeTotalLv2;
            // The next tier is the next multiple of 10 above the total: 23 gives (33/10)*10 = 30,
            // and exactly 30 gives 40. At 50 or more the max text is shown and the next ratio
            // equals the current one.
            if (runeTotalLv < maxRuneTotalLv)
            {
                runeTotalLv2 = (runeTotalLv + 10) / 10 * 10;
                this.FindInChild<UILabel>(@"lv_next/txtLv").text = string.Format(LanguageManager.GetWord("RuneView_600"), runeTotalLv2);
            }
            else
            {
                runeTotalLv2 = runeTotalLv;
                this.FindInChild<UILabel>(@"lv_next/txtLv").text = string.Format(LanguageManager.GetWord("RuneView_700"));
            }
            float ratio2 = Singleton<RuneMode>.Instance.getRuneAttrAddRatio(runeTotalLv2);
            this.FindInChild<UILabel>(@"lv_next/num").text = string.Format("{0}%", ratio2 * 100);
        }

        /// <summary>
        /// 显示拥有的符文
        /// </summary>
        private void showOwnRune()
        {
            int idx = 0;
            #region 隐藏背包符文栏位
            // All grid children are hidden first, so only runes that fit the current equipment
            // reappear below.
            for (idx = 0; idx < runeGrid.transform.childCount; idx++)
            {
                runeGrid.transform.GetChild(idx).gameObject.SetActive(false);
            }
            #endregion

            //显示可镶嵌的符文
            List<byte> runeTypes = new List<byte>();
            // With no selected equipment or no equip data, runeTypes stays empty and no rune is
            // shown.
            PCustomDataType.PGoods equip = Singleton<RoleMode>.Instance.getEquipById(curSelectEquipId);
            if (equip != null)
            {
                SysEquipVo equipVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(equip.goodsId);
                if (equipVo != null)
                {
                    runeTypes = Singleton<RuneMode>.Instance.getCanUseRuneSubType(equipVo.pos);
                }
            }
            // Sorts the shared allRune list in place, which fixes the order of runeIcList and of
            // the grid cells.
            allRune.Sort(RuneMode.runeSort);
            runeIcList = new ItemContainer[allRune.Count];
            for (idx = 0; idx < allRune.Count; idx++)
            {
                if (!runeTypes.Contains((byte)BaseDataMgr.instance.GetDataById<SysItemVo>(allRune[idx].goodsId).subtype))
                {
                    continue ;
                }

                GameObject go;
                SysItemVo runeItem = BaseDataMgr.instance.GetDataById<SysItemVo>(allRune[idx].goodsId);
                // The child index follows the allRune index, not the count of shown runes, so a
                // skipped rune leaves its child hidden.
                if (idx < runeGrid.transform.childCount)
                {
                    go = runeGrid.transform.GetChild(idx).gameObject;
                }
                else
                {
                    go = Instantiate(runeGridItemBase) as GameObject;
                    go.transform.parent = runeGrid.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = this.runeGridItemBase.transform.localScale;
                }
                // The cell name is the bag instance id, which onOwnRuneSelectChange parses back.
                go.name = allRune[idx].id.ToString();

                go.SetActive(true);
                ItemContainer itemContainer = NGUITools.AddMissingComponent<ItemContainer>(go).initContainer();
                //背包符文去除背景框
                if (itemContainer.highLight != null)
                {
                    NGUITools.SetActive(itemContainer.highLight, true);
                }
                itemContainer.highLight = null;
                itemContainer.setTipsActive(false);
                itemContainer.setGoods(allRune[idx].goodsId, allRune[idx].id, true);
                itemContainer.updateGoodsSprite();
                runeIcList[idx] = itemContainer;

                go.GetComponent<UIToggle>().onStateChange = onOwnRuneSelectChange;
                go.GetComponent<UIToggle>().activeSprite = itemContainer.spriteHightlight;
            }


            // The scroll position and the layout are reset after the rebuild.
            this.runeScrollView.ResetPosition();
            this.runeGrid.Reposition();
        }

        /// <summary>
        /// 装备上的符文选择状态
        /// </summary>
        /// <param name="state"></param>
        private void onRuneHoleStateChange(bool state)
        {
            if (state)//选中放大
            {
                // A hole without an ItemContainer has never been filled and is ignored. Selecting
                // a hole clears any bag selection and shows the tips for the rune template.
                ItemContainer ic = UIToggle.current.gameObject.GetComponent<ItemContainer>();
                if (ic != null)
                {
                    curEquipRune = UIToggle.current;
                    if (curUnEquipRune != null)
                    {
                        curUnEquipRune.value = false;
                        curUnEquipRune = null;
                    }

                    showRuneTips(ic.GoodsId,true);
                }
            }
        }

        /// <summary>
        /// 选择拥有的符文选择状态
        /// </summary>
        /// <param name="state"></param>
        private void onOwnRuneSelectChange(bool state)
        {
            if (state)//选中放大
            {
                // Turning the hole toggle off leaves curEquipRune set; both buttons check
                // curUnEquipRune first, so the bag rune is the one acted on.
                curUnEquipRune = UIToggle.current;
                if (curEquipRune != null)
                {
                    curEquipRune.value = false;
                }

                // The toggle name is the bag instance id.
                showRuneTips(uint.Parse(UIToggle.current.name));
            }
        }

        /// <summary>
        /// 符文tips
        /// </summary>
        /// <param name="id">物品id或是gooid</param>
        /// <param name="isUesd">id是否是物品id,true为是</param>
        private void showRuneTips(uint id,bool isUesd = false)
        {
            // With isUesd false, the rune is looked up by bag instance id and the operate button
            // gets the inlay text; with true, it is looked up by template id and gets the remove
            // text.
            tipsObj.SetActive(true);

            SysItemVo itemVo;
            PCustomDataType.PGoods itemGoods;
            if (!isUesd)
            {
                itemGoods = Singleton<GoodsMode>.Instance.GetPGoodsById(id);
                itemVo = BaseDataMgr.instance.GetDataById<SysItemVo>(itemGoods.goodsId);
                icTips.setGoods(itemGoods.goodsId, itemGoods.id, true);
                btnOprate.label.text = LanguageManager.GetWord("RuneView_800");
            }
            else
            {
                itemGoods = null;
                itemVo = BaseDataMgr.instance.GetDataById<SysItemVo>(id);
                icTips.setGoods((uint)itemVo.id, 0u, true);
                btnOprate.label.text = LanguageManager.GetWord("RuneView_900");
            }
            icTips.setItemCount(0, false);
            icTips.updateGoodsSprite();
            txtTipsRuneName.text = ColorUtils.GetEquipColor(itemVo.color, itemVo.name);

            // The first int is the attribute type and the second its amount, the same format used
            // in the hole labels.
            int[] values = StringUtils.GetArrayStringToInt(itemVo.attr);
            txtTipsRuneAttr.text = string.Format("{0}：+{1}", VoUtils.GetRoleAttr(values[0]), values[1]);

            // Level 10 or higher counts as max level: the upgrade button is hidden and the max
            // text is shown.
            if (itemVo.lvl >= 10)//满级
            {
                txtTipsRuneDesc.text = LanguageManager.GetWord("RuneView_1000");
                btnUp.SetActive(false);
            }
            else
            {
                btnUp.SetActive(true);

                //可合成显示
                Dictionary<uint, uint> dt = BaseDataMgr.instance.getCompositeRelations();
                // The composite table maps a rune template id to the template it upgrades into.
                // The target's formula gives the needed count at index 1, and the rune's other
                // field gives the gold cost. Each requirement is green when met and red otherwise;
                // for example, 2 owned of 3 needed shows red.
                if (dt.ContainsKey((uint)itemVo.id))
                {
                    SysItemVo itemVo2 = BaseDataMgr.instance.GetDataById<SysItemVo>(dt[(uint)itemVo.id]);
                    int haveNum = Singleton<GoodsMode>.Instance.getGoodsCountInBag((uint)itemVo.id);
                    int needNum = StringUtils.GetArrayStringToInt(itemVo2.formula)[1];
                    string txt1 = ColorUtils.GetColorText(haveNum >= needNum ? "[03cc04]" : "[FF0000]", (itemVo.name + " X" + needNum));

                    int haveGold = (int)MeVo.instance.gold;
                    int needGold = int.Parse(itemVo.other);
                    string txt2 = ColorUtils.GetColorText(haveGold >= needGold ? "[03cc04]" : "[FF0000]", LanguageManager.GetWord("RuneView_1100") + needGold);

                    txtTipsRuneDesc.text = string.Format(LanguageManager.GetWord("RuneView_1200"), txt1, txt2);
                }
                else
                {
                    txtTipsRuneDesc.text = string.Empty;
                }
            }
        }


        /// <summary>
        /// Called with null after a redraw or an equipment change. optionCanBeNone is set first so
        /// the grouped toggle is allowed to switch off before the selection is dropped.
        /// </summary>
        private void onTipsCloseClick(GameObject go1)
        {
            tipsObj.SetActive(false);
            if (curEquipRune != null)
            {
                curEquipRune.optionCanBeNone = true;
                curEquipRune.value = false;
                curEquipRune = null;
            }
            if (curUnEquipRune != null)
            {
                curUnEquipRune.optionCanBeNone = true;
                curUnEquipRune.value = false;
                curUnEquipRune = null;
            }
        }


        /// <summary>
        /// The bag-rune branch wins when both selections are set. Inlaying sends the bag instance
        /// id (Id); removing sends the rune template id (GoodsId).
        /// </summary>
        private void onBtnOprateClick(GameObject go)
        {
            ItemContainer itemContainer;
            if (curUnEquipRune != null)
            {
                itemContainer = curUnEquipRune.GetComponent<ItemContainer>();
                // Inlaying is refused with an error when the equipment's gem list already holds
                // the same rune template.
                if (Singleton<RoleMode>.Instance.getEquipById(curSelectEquipId).equip[0].gemList.Contains(itemContainer.GoodsId))
                {
                    MessageManager.ShowError(LanguageManager.GetWord("RuneView_1300"));
                    return;
                }
                Singleton<RuneControl>.Instance.request14_21(curSelectEquipId, itemContainer.Id);
            }
            else if (curEquipRune != null)
            {
                itemContainer = curEquipRune.GetComponent<ItemContainer>();
                Singleton<RuneControl>.Instance.request14_22(curSelectEquipId, itemContainer.GoodsId);
            }
        }

        /// <summary>
        /// 符文升级
        /// </summary>
        /// <param name="go"></param>
        private void onBtnUpClick(GameObject go)
        {
            ItemContainer itemContainer = null;
            // The upgrade target comes from the composite table; nothing is sent when the selected
            // rune has no entry.
            Dictionary<uint, uint> dt = BaseDataMgr.instance.getCompositeRelations();
            uint targetRuneId;
            SysItemVo itemVo;
            if (curUnEquipRune != null)
            {
                itemContainer = curUnEquipRune.GetComponent<ItemContainer>();
                if (itemContainer != null)
                {
                    itemVo = BaseDataMgr.instance.GetDataById<SysItemVo>(itemContainer.GoodsId);
                    if (dt.TryGetValue((uint)itemVo.id, out targetRuneId))
                    {
                        // A bag rune is upgraded through the general combine request using the
                        // target template id.
                        Singleton<GoodsControl>.Instance.combineGoods(targetRuneId);//非已经装备的符文升级
                    }
                }
            }
            else if (curEquipRune != null)
            {
                itemContainer = curEquipRune.GetComponent<ItemContainer>();
                if (itemContainer != null)
                {
                    itemVo = BaseDataMgr.instance.GetDataById<SysItemVo>(itemContainer.GoodsId);
                    if (dt.TryGetValue((uint)itemVo.id, out targetRuneId))
                    {
                        // An inlaid rune is upgraded with the equipment id, its current template
                        // id and the target template id.
                        Singleton<RuneControl>.Instance.request14_23(curSelectEquipId, itemContainer.GoodsId, targetRuneId);//已装备的符文升级
                    }
                }
            }
        }



        /// <summary>
        /// 得到第一个装备图标【点击装备ICON】
        /// </summary>
        /// <returns></returns>
        public Button GetGuideEquip()
        {
            // After Init, equipObjList always has six entries, so this returns slot 0's Button
            // even when that slot is hidden.
            if (equipObjList.Length > 0)
            {
                return equipObjList[0].GetComponent<Button>();
            }
            return null;
        }

        /// <summary>
        /// 得到第一个符文图标
        /// </summary>
        /// <returns></returns>
        public ItemContainer GetGuideRune()
        {
            // Entry 0 is null when the first sorted bag rune does not fit the selected equipment,
            // and runeIcList stays null until showOwnRune first runs.
            if (runeIcList.Length > 0)
            {
                return runeIcList[0];
            }
            return null;
        }
    }

}
