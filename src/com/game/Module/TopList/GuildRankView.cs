/*
 * Renders a ranking list for one category: reusable rows, the player's own placing, and a side
 * panel with the selected entry's 3D model and nine equipment slots. The owning TopListView calls
 * SetRank with a category number and a message. A null message requests data and shows a waiting
 * view; otherwise rows are filled, or cloned from a hidden template. Clicking a row parses its
 * object name back to an index, moves the selection marker there and rebuilds the side panel,
 * loading the model asynchronously. The fields type, RankMsg, selectedPos and currentPRank carry
 * state between these steps, so SetRank must run before any row or slot click.
 */
using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.module.test;
using Com.Game.Module.Manager;
using Com.Game.Module.Role;
using com.game.utils;
using com.game.Public.UICommon;
using Com.Game.Utils;
using com.game.vo;
using com.game;
using com.u3d.bases.display.character;
using com.game.module.SystemData;
using UnityEngine;
using System.Collections.Generic;
using System;
using PCustomDataType;
using Com.Game.Module.Waiting;
using Com.Game.Module.Tips;
using com.game.module.effect;
using Assets.Scripts.com.game.module.Tips;
using Proto;
using com.u3d.bases.display;
using com.game.module.map;

namespace Com.Game.Module.TopList
{
    class GuildRankView : BaseView<GuildRankView>
    {
        override public com.game.module.test.ViewLayer layerType
        {
            get { return com.game.module.test.ViewLayer.NoneLayer; }
        }

        private readonly int RankNum = 10;

        /// <summary>
        /// Row objects cloned from itemMode; they are reused across messages and only grow in
        /// number, with row i named as i in four digits.
        /// </summary>
        private List<GameObject> rankInfoList;
        private GameObject self;
        private GameObject selected;
        /// <summary>
        /// Row index of the selection marker; ShowLeftTips uses it to find the selected entry's
        /// goods.
        /// </summary>
        private int selectedPos;
        private GameObject left;
        private GameObject role;
        private SpinWithMouse spin;
        private GameObject rightObj;
        private GameObject itemMode;
        private GameObject addMore;
        private UIGrid grid;
        private UIScrollView scrollView;
        private List<ItemContainer> equipList;
        /// <summary>
        /// PRank shown in the side panel; it is compared by reference, so reselecting the same
        /// entry skips rebuilding the model and slots.
        /// </summary>
        private PRank currentPRank;
        private UILabel name;
        private UILabel guildName;
        private UILabel vip;
        private UILabel zhanli;
        private UILabel timeLabel;

        /// <summary>
        /// 当前类型
        /// </summary>
        private UInt16 type = 0;

        /// <summary>
        /// Set once the scroll view has been reset after the first non-empty message; Init clears
        /// it.
        /// </summary>
        private bool init;
        /// <summary>
        /// Last message passed to SetRank; row indices and selectedPos index into its info list.
        /// </summary>
        private RankInfoMsg_20_1 RankMsg;
        /// <summary>
        /// Raised when SetRank sees a category change, so the next non-empty message selects row 0;
        /// cleared after that selection.
        /// </summary>
        private bool isNew;

        protected override void Init()
        {
            init = false;
            // While callers pass a nonzero category, 0 never matches, so the first SetRank call
            // counts as a change.
            type = 0;
            rankInfoList = new List<GameObject>();
            grid = FindInChild<UIGrid>("right/list/container/oncenter");
            scrollView = FindInChild<UIScrollView>("right/list/container");
            itemMode = FindChild("right/list/container/oncenter/0");
            // The template row stays hidden; SetRankInfo clones it with NGUITools.AddChild.
            itemMode.SetActive(false);
            addMore = FindChild("right/list/container/oncenter/z");
            addMore.GetComponent<UIWidgetContainer>().onClick = AddMore;

            self = FindChild("right/self");
            left = FindChild("left");
            left.SetActive(false);
            selected = FindChild("right/select");
            selected.SetActive(false);

            rightObj = FindChild("right");

            name = FindInChild<UILabel>("left/name");
            guildName = FindInChild<UILabel>("left/guildName");
            vip = FindInChild<UILabel>("left/vipLabel");
            zhanli = FindInChild<UILabel>("left/zl");
            timeLabel = FindInChild<UILabel>("right/Time");

            spin = FindInChild<SpinWithMouse>("modelbg");

            equipList = new List<ItemContainer>();
            // Depends on equipList being created just above; builds the nine slots and blanks
            // them.
            GetLeftItemList();

        }

        void AddMore(GameObject obj)
        {
            // Paging is handled by TopListView; this view only forwards the click.
            Singleton<TopListView>.Instance.AddMore();
        }

        void InitDefalutEquipItem()
        {
            // Slot labels follow list order, so equipList[0] gets the word for key Equip.Pos1 and
            // equipList[8] gets Equip.Pos9.
            int pos = 1;
            foreach (ItemContainer ic in equipList)
            {
                Singleton<ItemManager>.Instance.InitItem(ic, Singleton<ItemManager>.Instance.EMPTY_ICON, ItemType.Equip);
                ic.FindInChild<UILabel>("pos").text = LanguageManager.GetWord("Equip.Pos" + pos);
                ic.FindInChild<UILabel>("stren").text = string.Empty;
                ic.setTipsActive(false);
                // A goods id of 0 makes ShowLeftTips ignore clicks on this slot.
                ic.setGoods(0, 0, true);
                pos++;
            }
        }

        private void GetLeftItemList()
        {
            ItemContainer ic;
            // Nine slots, item1 to item9, in the order SetEquipInfo uses when it indexes by
            // equipment position minus one.
            for (int i = 1; i <= 9; i++)
            {
                ic = FindChild("left/item" + i).AddMissingComponent<ItemContainer>().initContainer();
                ic.onClick = ShowLeftTips;
                // The highlight sprite is found under a separate Background/left branch, not
                // inside the slot object.
                ic.highLight = FindInChild<UISprite>("Background/left/item" + i + "/hightlight");
                equipList.Add(ic);
            }
            InitDefalutEquipItem();
        }

        private void SetEquipInfo(List<PGoods> equipInfoList)
        {
            // Blank all slots first, so positions missing from the new list don't keep the
            // previous entry's gear.
            InitDefalutEquipItem();
            foreach (PGoods goods in equipInfoList)
            {
                SysEquipVo equipVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(goods.goodsId);
                // Equipment position 1 to 9 picks the slot; position 3 lands in equipList[2].
                ItemContainer ic = equipList[equipVo.pos - 1];
                ic.setGoods(goods.goodsId, goods.id, true);
                ic.setEquipEffect(goods);
                ic.FindInChild<UILabel>("pos").text = string.Empty;
                Singleton<ItemManager>.Instance.InitItem(ic, goods.goodsId, ItemType.Equip);
                // Only the first equip record is read; strength 5 shows "+5", strength 0 sets the
                // text to null.
                ic.FindInChild<UILabel>("stren").text = goods.equip[0].stren > 0 ? "+" + goods.equip[0].stren : null;
                ic.FindInChild<UISprite>("background").alpha = 1;
                ic.FindInChild<UISprite>("icon").alpha = 1;
                ic.FindInChild<UISprite>("icon").MakePixelPerfect();
                ic.FindInChild<UISprite>("pzk").MakePixelPerfect();
                ic.isEnabled = true;
                ic.buttonType = Button.ButtonType.Default;
                ic.spriteColorBorder.atlas = Singleton<AtlasManager>.Instance.GetAtlas("common");
                ic.spriteColorBorder.spriteName = UIUtils.getItemFrameNameByColor(goods.equip[0].color);
            }
        }

        void ShowLeftTips(GameObject go)
        {
            ItemContainer ic = go.GetComponent<ItemContainer>();
            // Reads the entry from TopListView.rankInfoDataList, where category n sits at index
            // n-1, rather than from RankMsg.
            PRank selectedRank = Singleton<TopListView>.Instance.rankInfoDataList[type - 1].info[selectedPos];
            List<PGoods> list = selectedRank.goodsList;
            if (ic.GoodsId != 0)
            {
                PGoods pgd = null;
                // The first goods whose goodsId matches the clicked slot is used; if none matches,
                // no tip opens.
                foreach (PGoods item in list)
                {
                    if (item.goodsId == ic.GoodsId)
                    {
                        pgd = item;
                        break;
                    }
                }
                if (pgd != null)
                {
                    Singleton<EquipmentTipsView>.Instance.achemyShow = false;
                    Singleton<EquipmentTipsView>.Instance.openViewByGoodsId(pgd, PopupRule.Screen, 0, 0);
                }
            }
        }

        private void SetRankInfo(UInt16 type, RankInfoMsg_20_1 msg)
        {
            List<PRank> list = msg.info;
            // Existing rows are reused, and a row is cloned only when the message has more entries
            // than rows exist; 15 entries with 10 rows clones rows 10 to 14.
            for (int i = 0, iLen = list.Count; i < iLen; i++)
            {
                if (i >= rankInfoList.Count)
                {
                    rankInfoList.Add(NGUITools.AddChild(grid.gameObject, itemMode));
                    // The four-digit name, such as 0012 for index 12, is parsed back to an index
                    // by OnRoleRankInfoClick.
                    rankInfoList[i].name = String.Format("{0:d4}", i);
                    rankInfoList[i].GetComponent<UIWidgetContainer>().onClick = OnRoleRankInfoClick;
                }
                setSingleRankInfo(rankInfoList[i], list[i], i);
            }
            // Lays out the rows that were just filled or added.
            grid.Reposition();
            setSelfRankInfo(msg);

            // When isKaifuData is set the label is left empty; otherwise it embeds the current
            // server time formatted by TimeUtil.
            if (Singleton<TopListView>.Instance.isKaifuData)
            {
                timeLabel.text = string.Empty;
            }
            else
            {
                timeLabel.text = string.Format(LanguageManager.GetWord("GuildRankView_100"), TimeUtil.GetTime(ServerTime.Instance.Timestamp));
            }
        }

        private void setSelfRankInfo(RankInfoMsg_20_1 msg)
        {
            // A pos of 0 means the player has no placing in this list.
            if (msg.pos != 0)
            {
                NGUITools.FindInChild<UILabel>(self, "numvalue").text = msg.pos.ToString();
            }
            else
            {
                // Separates having a guild but ranking outside the list from having no guild at
                // all.
                if (MeVo.instance.guildId > 0)
                {
                    NGUITools.FindInChild<UILabel>(self, "numvalue").text = LanguageManager.GetWord("TopListVIew.OutRank");
                }
                //无工会
                else
                {
                    NGUITools.FindInChild<UILabel>(self, "numvalue").text = LanguageManager.GetWord("GuildRankView_200");
                }
            }
        }

        private void setSingleRankInfo(GameObject obj, PRank rank, int index)
        {
            NGUITools.FindInChild<UILabel>(obj, "name").text = rank.role[0].name;
            NGUITools.FindInChild<UILabel>(obj, "guildName").text = rank.guildName;
            //名称/战斗力：
            if (type == 4)
            {
                NGUITools.FindInChild<UILabel>(obj, "zhanli").text = BaseDataMgr.instance.GetDataById<SysLevelVo>(rank.data[0]).lvl_name;
            }
            else
            {
                NGUITools.FindInChild<UILabel>(obj, "zhanli").text = rank.data[0].ToString();
            }


            UILabel num = NGUITools.FindInChild<UILabel>(obj, "num");
            UISprite spNum = NGUITools.FindInChild<UISprite>(obj, "background");
            switch (index)
            {
                case 0:
                    // The medal sprite and effect are set up only while the background is inactive
                    // and has no children, so each row gets one effect instance; later calls only
                    // hide the number.
                    if (!spNum.gameObject.activeSelf && spNum.gameObject.gameObject.transform.childCount == 0)
                    {
                        spNum.spriteName = "icon_LVone";
                        var url1 = UrlUtils.GetUIEffectUrl("30027");
                        AssetManager.Instance.LoadAsset<GameObject>(url1, (obj1) =>
                        {
                            // The effect loads asynchronously, so it is attached only if the asset
                            // arrived and the view is still open.
                            if (obj1 != null && IsOpened)
                                CommonEffectControler.DoGameObject(NGUITools.AddChild(spNum.gameObject, obj1), url1);
                        }, null, true);
                        NGUITools.SetActive(spNum, true);
                    }
                    NGUITools.SetActive(num, false);
                    break;
                case 1:
                    if (!spNum.gameObject.activeSelf && spNum.gameObject.gameObject.transform.childCount == 0)
                    {
                        spNum.spriteName = "icon_LVtwo";
                        var url1 = UrlUtils.GetUIEffectUrl("30026");
                        AssetManager.Instance.LoadAsset<GameObject>(url1, (obj1) =>
                        {
                            if (obj1 != null && IsOpened)
                                CommonEffectControler.DoGameObject(NGUITools.AddChild(spNum.gameObject, obj1), url1);
                        }, null, true);
                        NGUITools.SetActive(spNum, true);
                    }
                    NGUITools.SetActive(num, false);
                    break;
                case 2:
                    if (!spNum.gameObject.activeSelf && spNum.gameObject.gameObject.transform.childCount == 0)
                    {
                        spNum.spriteName = "icon_LVthree";
                        var url1 = UrlUtils.GetUIEffectUrl("30025");
                        AssetManager.Instance.LoadAsset<GameObject>(url1, (obj1) =>
                        {
                            if (obj1 != null && IsOpened)
                                CommonEffectControler.DoGameObject(NGUITools.AddChild(spNum.gameObject, obj1), url1);
                        }, null, true);
                        NGUITools.SetActive(spNum, true);
                    }
                    NGUITools.SetActive(num, false);
                    break;
                default:
                    // Rows from index 3 on show their 1-based place (index 3 shows 4) and hide the
                    // medal sprite.
                    num.text = (index + 1).ToString();
                    NGUITools.SetActive(num, true);
                    NGUITools.SetActive(spNum, false);
                    break;
            }
            obj.SetActive(true);
        }

        private void disableAllRankInfo()
        {
            // Scroll back to the top before hiding every row, so the new category starts at its
            // first entry.
            scrollView.ResetPosition();
            foreach (GameObject obj in rankInfoList)
            {
                obj.SetActive(false);
            }
        }

        /// <summary>
        /// 设置选定行，pos：第几行
        /// </summary>
        private void SetSelectedPos(int pos)
        {
            // Reparenting the marker to the row keeps it on that row while the list scrolls.
            selected.transform.parent = rankInfoList[pos].transform;
            selected.transform.localPosition = Vector3.zero;
            selected.SetActive(true);
            this.selectedPos = pos;
            SetSelectedRoleInfo(pos);
        }

        private void SetSelectedRoleInfo(int pos)
        {
            left.SetActive(true);
            PRank temp;
            // Indexes RankMsg, so pos must be below RankMsg.info.Count.
            temp = RankMsg.info[pos];
            if (currentPRank != temp)
            {
                uint heroId = 0;
                uint armId = 0;
                uint wingId = 0;
                byte equipStrongLv = 0;
                byte armStrongLv = 0;
                byte wingStrongLv = 0;

                // Picks model parts from the gear. Slot 7 sets heroId and its strength and wins
                // over slot 1, which is used only while heroId is still 0: if slot 1 comes first,
                // slot 7 overwrites it; if slot 7 comes first, slot 1 is skipped. Slots 8 and 9
                // give the arm and wing ids with their strengths.
                if (temp.goodsList.Count >= 0)
                {
                    foreach (PGoods goods in temp.goodsList)
                    {
                        SysEquipVo equipVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(goods.goodsId);
                        if (equipVo.pos == 1 && heroId == 0)
                        {
                            heroId = (uint)equipVo.id;
                        }
                        else if (equipVo.pos == 7)
                        {
                            heroId = (uint)equipVo.id;
                            equipStrongLv = goods.equip[0].stren;
                        }
                        else if (equipVo.pos == 8)
                        {
                            armId = (uint)equipVo.id;
                            armStrongLv = goods.equip[0].stren;
                        }
                        else if (equipVo.pos == 9)
                        {
                            wingId = (uint)equipVo.id;
                            wingStrongLv = goods.equip[0].stren;
                        }
                    }
                }

                RoleDisplay RoleModel = new RoleDisplay();
                // Model creation finishes in the callback, which hands the built object to
                // LoadRoleImage.
                RoleModel.CreateRole(temp.role[0].job, heroId, equipStrongLv, armId, armStrongLv, wingId, wingStrongLv, (obj) =>
                {
                    LoadRoleImage(RoleModel, obj);
                });
                // Level 30 with name X gives "Lv.30X", with no separator.
                name.text = "Lv." + temp.role[0].lvl + temp.role[0].name;
                guildName.text = temp.guildName + LanguageManager.GetWord("GuildRankView_300");
                zhanli.text = temp.role[0].fightpoint.ToString();
                vip.text = temp.role[0].vip.ToString();
                // The VIP label shows only when vip is above 0 and the mode is not TW_CHECK.
                NGUITools.SetActive(vip, (temp.role[0].vip > 0) && GameConfig.FuncMode != FUNCTION_MODE.TW_CHECK);
                SetEquipInfo(temp.goodsList);
            }

            // Stored even when unchanged, so repeated clicks on the same row skip the rebuild.
            currentPRank = temp;
        }

        private void LoadRoleImage(RoleDisplay RoleModel, GameObject obj)
        {
            // Remove the previously shown model before placing the new one, since each selection
            // change starts its own load.
            if (role != null)
            {
                UnityEngine.Object.Destroy(role);
                role = null;
            }

            // If the view closed while loading, release the new model instead of attaching it.
            if (!IsOpened)
            {
                RoleModel.Dispose();
                return;
            }

            role = obj;
            role.transform.parent = FindChild("modelContianer").transform;
            role.transform.localPosition = Vector3.zero;
            // Turned 180 degrees about the vertical axis, then scaled to 70% of its loaded scale.
            role.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
            role.transform.localScale *= 0.7f;
            // Mouse-drag rotation acts on the model's first child.
            spin.target = role.transform.GetChild(0);

            // Disables the first BoxCollider found under the clothing object, if there is one.
            BoxCollider bc = RoleModel.GoCloth.GetComponentInChildren<BoxCollider>();
            if (bc != null)
                bc.enabled = false;
            RoleModel.GoCloth.GetComponent<ActionMgr>().CheckIsShowCityState(DisplayType.PLAYER, (int)MapType.MAP_CITY);
        }

        private void OnRoleRankInfoClick(GameObject obj)
        {
            int pos;
            // Row names are four-digit indices set in SetRankInfo, so "0007" parses to 7.
            pos = int.Parse(obj.name);
            SetSelectedPos(pos);
        }

        public void SetRank(UInt16 type, RankInfoMsg_20_1 msg)
        {
            // A category change hides all rows and flags the next non-empty data to select row 0.
            if (this.type != type)
            {
                isNew = true;
                disableAllRankInfo();
            }
            this.RankMsg = msg;
            this.type = type;
            // With no message, hide the load-more row, request data from TopListView and show the
            // waiting view.
            if (this.RankMsg == null)
            {
                addMore.SetActive(false);
                Singleton<TopListView>.Instance.AddMore();
                Singleton<WaitingView>.Instance.OpenView();
            }
            else
            {
                // The load-more row stays visible only while pages remain, for example on page 2
                // of 3.
                addMore.SetActive(RankMsg.page < RankMsg.pageSum);
                SetRankInfo(type, RankMsg);
                if (RankMsg.info.Count > 0)
                {
                    Singleton<TopListView>.Instance.noneObj.SetActive(false);
                    spin.gameObject.SetActive(true);
                    rightObj.SetActive(true);

                    // Within one category, new pages keep the current selection.
                    if (isNew)
                    {
                        SetSelectedPos(0);
                        isNew = false;
                    }

                    // The scroll position is reset only for the first non-empty message since
                    // Init.
                    if (!init)
                    {
                        init = true;
                        scrollView.ResetPosition();
                    }
                }
                else
                {
                    // An empty list hides the model, the right panel and the marker, and shows
                    // TopListView's empty placeholder.
                    spin.gameObject.SetActive(false);
                    rightObj.SetActive(false);
                    selected.SetActive(false);
                    Singleton<TopListView>.Instance.noneObj.SetActive(true);
                }
            }

            // TW_CHECK mode hides the VIP label, whatever the selected entry set.
            if(GameConfig.FuncMode == FUNCTION_MODE.TW_CHECK)
            {
                NGUITools.SetActive(vip, false);
            }

        }
    }
}
