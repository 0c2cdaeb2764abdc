/*
 * Shows one ranking page: a list of ranked roles, the player's own position, and a left panel for
 * the selected entry with name, vip, fight points, nine equipment slots and a rotatable role
 * model. SetRank is the entry point. It stores the message and type, hides all rows when the type
 * changes, fills or grows the pooled rows, and selects row 0 when the type is new. Selecting a row
 * parents the highlight under it. SetSelectedRoleInfo then rebuilds the model and equipment only
 * when the chosen PRank differs from currentPRank. The shared type field picks the column title,
 * how the data column is formatted and which TopListView data list the equipment tips read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.game.utils;
using com.game.module.test;
using com.game.manager;
using com.game;
using Com.Game.Module.Waiting;
using Com.Game.Module.Role;
using Assets.Scripts.com.game.module.Tips;
using com.game.Public.UICommon;
using com.game.module.effect;
using com.game.consts;
using com.game.data;
using Com.Game.Module.Manager;
using com.game.Public.Message;
using Proto;
using Com.Game.Module.Tips;
using com.u3d.bases.display;
using com.game.module.map;

namespace Com.Game.Module.TopList
{
    class RoleRankView : BaseView<RoleRankView>
    {
        /// <summary>
        /// Pooled row objects cloned from itemMode, where index i is the row for rank i + 1. Rows
        /// are never removed: disableAllRankInfo only hides them, and they are reused across pages
        /// and types.
        /// </summary>
        List<GameObject> rankInfoList;
        GameObject self;

        /// <summary>
        /// Highlight object that SetSelectedPos reparents under the chosen row, so it scrolls with
        /// that row.
        /// </summary>
        GameObject selected;
        /// <summary>
        /// Index of the selected row in both rankInfoList and the current message's info list;
        /// ShowLeftTips also uses it.
        /// </summary>
        private int selectedPos;
        GameObject left;
        GameObject role;
        SpinWithMouse spin;

        GameObject rightObj;

        const int RankNum = 10;

        GameObject itemMode;

        GameObject addMore;
        UIGrid grid;
        UIScrollView scrollView;

        /// <summary>
        /// Nine equipment slots in order, so an item with equipment pos p goes to equipList[p - 1].
        /// </summary>
        List<ItemContainer> equipList;
        /// <summary>
        /// Last PRank whose model and equipment were built. It is compared by reference to skip
        /// rebuilding the same entry.
        /// </summary>
        PCustomDataType.PRank currentPRank;

        UILabel name;
        UILabel vip;
        UILabel zhanli;
        private UILabel timeLabel;

        /// <summary>
        /// Setting type to 0 makes the first SetRank with any real type count as a type change, so
        /// row 0 gets selected. Init also hides the template row and the left panel until data
        /// arrives.
        /// </summary>
        protected override void Init()
        {
            init = false;
            type = 0;
            this.rankInfoList = new List<GameObject>();
            this.grid = this.FindInChild<UIGrid>("right/container/oncenter");
            this.scrollView = this.FindInChild<UIScrollView>("right/container");

            this.itemMode = this.FindChild("right/container/oncenter/0");
            // The template stays hidden; each clone is activated in setSingleRankInfo.
            itemMode.SetActive(false);

            this.addMore = this.FindChild("right/container/oncenter/z");
            addMore.GetComponent<UIWidgetContainer>().onClick = AddMore;

            this.self = this.FindChild("right/self");

            left = this.FindChild("left");
            left.SetActive(false);
            selected = this.FindChild("right/select");
            selected.SetActive(false);
            rightObj = this.FindChild("right");
            name = this.FindInChild<UILabel>("left/name");
            vip = this.FindInChild<UILabel>("left/vipLabel");
            zhanli = this.FindInChild<UILabel>("left/zl");
            timeLabel = this.FindInChild<UILabel>("right/Time");

            spin = this.FindInChild<SpinWithMouse>("modelbg");
            equipList = new List<ItemContainer>();
            GetLeftItemList();
        }

        void AddMore(GameObject obj)
        {
            TopListView.Instance.AddMore();
        }
		
        /// <summary>
        /// Resets every slot to the empty icon and goods id 0, labels the slots Equip.Pos1 to
        /// Equip.Pos9 by slot order, and clears the strength text. Goods id 0 makes ShowLeftTips
        /// ignore the slot.
        /// </summary>
        private void InitDefalutEquipItem()
        {
            int index = 1;
            foreach (ItemContainer equip in equipList)
            {
                ItemManager.Instance.InitItem(equip, ItemManager.Instance.EMPTY_ICON, ItemType.Equip);
                equip.FindInChild<UILabel>("pos").text = LanguageManager.GetWord("Equip.Pos" + index);
                equip.FindInChild<UILabel>("stren").text = string.Empty;
                equip.setTipsActive(false);
                equip.setGoods(0, 0, true);
                index++;
            }
        }

        /// <summary>
        /// Builds the slots from left/item1 to left/item9 so that equipList[i] is item i + 1. The
        /// highlight sprites are found under a separate Background/left path with the same
        /// numbering.
        /// </summary>
        void GetLeftItemList()
        {
            for (int i = 1; i <= 9; i++)
            {
                ItemContainer item;
                item = NGUITools.AddMissingComponent<ItemContainer>(this.FindChild("left/item" + i)).initContainer();
                item.onClick = ShowLeftTips;
                item.highLight = this.FindInChild<UISprite>("Background/left/item" + i + "/hightlight");
                equipList.Add(item);
            }

            InitDefalutEquipItem();
        }

        /// <summary>
        /// Clears all slots first, so a position with no goods stays empty. Each goods is placed by
        /// its SysEquipVo pos, for example pos 3 goes to equipList[2], so pos must lie in 1 to 9. A
        /// later goods with the same pos overwrites an earlier one.
        /// </summary>
        void SetEquipInfo(List<PCustomDataType.PGoods> equipInfoList)
        {
            InitDefalutEquipItem();
            foreach (PCustomDataType.PGoods equipInfo in equipInfoList)
            {
                SysEquipVo equipVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(equipInfo.goodsId);
                ItemContainer item = equipList[equipVo.pos - 1];

                item.setGoods(equipInfo.goodsId, equipInfo.id, true);
                item.setEquipEffect(equipInfo);

                item.FindInChild<UILabel>("pos").text = string.Empty;

                ItemManager.Instance.InitItem(item, equipInfo.goodsId, ItemType.Equip);
                // Only equip[0] is read. A strength of 5 shows "+5"; a strength of 0 leaves the
                // label empty.
                item.FindInChild<UILabel>("stren").text = equipInfo.equip[0].stren > 0 ? "+" + equipInfo.equip[0].stren : null;
                item.FindInChild<UISprite>("background").alpha = 1f;
                item.FindInChild<UISprite>("icon").alpha = 1f;

                item.FindInChild<UISprite>("icon").MakePixelPerfect();

                item.FindInChild<UISprite>("pzk").MakePixelPerfect();

                item.isEnabled = true;
                item.buttonType = Button.ButtonType.none;
                item.spriteColorBorder.atlas = AtlasManager.Instance.GetAtlas("common");
                item.spriteColorBorder.spriteName = UIUtils.getItemFrameNameByColor(equipInfo.equip[0].color);
            }
        }

        /// <summary>
        /// The goods list comes from TopListView's rankInfoDataList, indexed by type - 1 (type 1
        /// gives index 0) and by selectedPos, not from RankMsg. The first goods whose goodsId
        /// matches the slot is shown, so duplicates resolve to the earliest one. Empty slots open
        /// nothing.
        /// </summary>
        void ShowLeftTips(GameObject go)
        {
            ItemContainer item = go.GetComponent<ItemContainer>();
            PCustomDataType.PRank rankInfo = TopListView.Instance.rankInfoDataList[type - 1].info[selectedPos];
            List<PCustomDataType.PGoods> goodsList = rankInfo.goodsList;

            if (item.GoodsId != 0)
            {
                PCustomDataType.PGoods pgoods = null;
                foreach (PCustomDataType.PGoods temp in goodsList)
                {
                    if (temp.goodsId == item.GoodsId)
                    {
                        pgoods = temp;
                        break;
                    }
                }
                if (pgoods != null)
                {
                    EquipmentTipsView.Instance.achemyShow = false;
                    EquipmentTipsView.Instance.openViewByGoodsId(pgoods, PopupRule.downInMiddle, 0f, 0f);
                }
            }
        }

        /// <summary>
        /// Only types 1, 2, 4 and 5 set a column title. Any other type leaves the label's previous
        /// text.
        /// </summary>
        void SetRankTitle(ushort type)
        {
            if (type == 2)
            {
                this.FindInChild<UILabel>("right/fenlei/zhanli").text = LanguageManager.GetWord("RoleRankView_100");
            }
            else if (type == 1)
            {
                this.FindInChild<UILabel>("right/fenlei/zhanli").text = LanguageManager.GetWord("RoleRankView_200");
            }
            else if (type == 4)
            {
                this.FindInChild<UILabel>("right/fenlei/zhanli").text = LanguageManager.GetWord("RoleRankView_300");
            }
            else if (type == 5)
            {
                this.FindInChild<UILabel>("right/fenlei/zhanli").text = LanguageManager.GetWord("RoleRankView_400");
            }
        }

        /// <summary>
        /// The pool grows only when the message holds more entries than existing rows. Rows past
        /// infoList.Count are not touched here; they are hidden only by disableAllRankInfo when the
        /// type changes.
        /// </summary>
        void SetRankInfo(ushort type, RankInfoMsg_20_1 msg)
        {
            List<PCustomDataType.PRank> infoList = msg.info;

            int count = infoList.Count;
            for (int i = 0; i < count; i++)
            {
                if (i >= rankInfoList.Count)
                {
                    rankInfoList.Add(NGUITools.AddChild(grid.gameObject, itemMode));
                    // Zero-padded names keep the rows in index order, for example 12 becomes
                    // "0012". OnRoleRankInfoClick parses the name back to 12.
                    rankInfoList[i].name = string.Format("{0:d4}", i);
                    rankInfoList[i].GetComponent<UIWidgetContainer>().onClick = OnRoleRankInfoClick;
                }
                setSingleRankInfo(rankInfoList[i], infoList[i], i);
            }

            grid.Reposition();
            setSelfRankInfo(msg);

            // With isKaifuData set, the time label is blanked. Otherwise it shows the current
            // server timestamp formatted into RoleRankView_500.
            if (TopListView.Instance.isKaifuData)
            {
                timeLabel.text = string.Empty;
            }
            else
            {
                timeLabel.text = string.Format(LanguageManager.GetWord("RoleRankView_500"), TimeUtil.GetTime(com.game.module.SystemData.ServerTime.Instance.Timestamp));
            }
        }

        void setSelfRankInfo(RankInfoMsg_20_1 msg)
        {
            // pos 0 means the player has no place in this ranking, so the out-of-rank text is
            // shown.
            if (msg.pos != 0)
            {
                NGUITools.FindInChild<UILabel>(self, "numvalue").text = msg.pos.ToString();
            }
            else
            {
                NGUITools.FindInChild<UILabel>(self, "numvalue").text = LanguageManager.GetWord("TopListVIew.OutRank");
            }
        }

        /// <summary>
        /// For type 4, data[0] is a SysLevelVo id and its lvl_name is shown; other types show
        /// data[0] as raw text. Indices 0 to 2 get a medal sprite and effect. Later indices show
        /// index + 1, so index 5 shows "6".
        /// </summary>
        void setSingleRankInfo(GameObject obj, PCustomDataType.PRank rank, int index)
        {
            NGUITools.FindInChild<UILabel>(obj, "name").text = rank.role[0].name;
            if (type == 4)
            {
                NGUITools.FindInChild<UILabel>(obj, "zhanli").text = BaseDataMgr.instance.GetDataById<SysLevelVo>(rank.data[0]).lvl_name;
            }
            else
            {
                NGUITools.FindInChild<UILabel>(obj, "zhanli").text = "" + rank.data[0];
            }

            NGUITools.FindInChild<UILabel>(obj, "vipLabel").text = rank.role[0].vip.ToString();

            NGUITools.SetActive(NGUITools.FindInChild<UILabel>(obj, "vipLabel"), rank.role[0].vip > 0);
            UILabel labNum = NGUITools.FindInChild<UILabel>(obj, "num");
            UISprite spNum = NGUITools.FindInChild<UISprite>(obj, "background");
            switch (index)
            {
                case 0:
                    // The effect loads only while the background is inactive and has no children.
                    // Refilling the same top row therefore does not attach a second effect.
                    if (!spNum.gameObject.activeSelf && spNum.gameObject.gameObject.transform.childCount == 0)
                    {
                        spNum.spriteName = "icon_LVone";
                        string _url = UrlUtils.GetUIEffectUrl("30027");
                        AssetManager.Instance.LoadAsset<GameObject>(_url, obj1 =>
                        {
                            // The load is asynchronous, so the effect is attached only if the view
                            // is still open when it arrives.
                            if (obj1 != null && IsOpened)
                            {
                                CommonEffectControler.DoGameObject(NGUITools.AddChild(spNum.gameObject, obj1), _url);
                            }
                        }, null, true, true);
                        NGUITools.SetActive(spNum, true);
                    }
                    NGUITools.SetActive(labNum, false);
                    break;
                case 1:
                    if (!spNum.gameObject.activeSelf && spNum.gameObject.gameObject.transform.childCount == 0)
                    {
                        spNum.spriteName = "icon_LVtwo";
                        string _url = UrlUtils.GetUIEffectUrl("30026");
                        AssetManager.Instance.LoadAsset<GameObject>(_url, obj1 =>
                        {
                            if (obj1 != null && IsOpened)
                            {
                                CommonEffectControler.DoGameObject(NGUITools.AddChild(spNum.gameObject, obj1), _url);
                            }
                        }, null, true, true);
                        NGUITools.SetActive(spNum, true);
                    }
                    NGUITools.SetActive(labNum, false);
                    break;
                case 2:
                    if (!spNum.gameObject.activeSelf && spNum.gameObject.gameObject.transform.childCount == 0)
                    {
                        spNum.spriteName = "icon_LVthree";
                        string _url = UrlUtils.GetUIEffectUrl("30025");
                        AssetManager.Instance.LoadAsset<GameObject>(_url, obj1 =>
                        {
                            if (obj1 != null && IsOpened)
                            {
                                CommonEffectControler.DoGameObject(NGUITools.AddChild(spNum.gameObject, obj1), _url);
                            }
                        }, null, true, true);
                        NGUITools.SetActive(spNum, true);
                    }
                    NGUITools.SetActive(labNum, false);
                    break;
                // Hiding the background keeps a medal from showing on a non-top row.
                default:
                    labNum.text = (index + 1).ToString();
                    NGUITools.SetActive(labNum, true);
                    NGUITools.SetActive(spNum, false);
                    break;
            }
            obj.SetActive(true);

            // In TW_CHECK mode the vip label is hidden whatever the vip level.
            if (GameConfig.FuncMode == FUNCTION_MODE.TW_CHECK)
            {
                NGUITools.SetActive(NGUITools.FindInChild<UILabel>(obj, "vipLabel"), false);
            }
        }

        /// <summary>
        /// Resets the scroll position and hides every pooled row; the rows stay in the pool for
        /// reuse.
        /// </summary>
        void disableAllRankInfo()
        {
            scrollView.ResetPosition();
            foreach (var rankinfo in rankInfoList)
            {
                rankinfo.SetActive(false);
            }
        }

        /// <summary>
        /// pos must be a valid index into both rankInfoList and RankMsg.info.
        /// </summary>
        void SetSelectedPos(int pos)
        {
            selected.transform.parent = this.rankInfoList[pos].transform;
            selected.transform.localPosition = Vector3.zero;
            selected.SetActive(true);

            selectedPos = pos;
            SetSelectedRoleInfo(pos);
        }

        /// <summary>
        /// Entries are compared by reference, so clicking the entry already shown neither rebuilds
        /// the model nor refills the slots.
        /// </summary>
        void SetSelectedRoleInfo(int pos)
        {
            left.SetActive(true);
            PCustomDataType.PRank tempRankInfo = RankMsg.info[pos];

            if (currentPRank != tempRankInfo)
            {
                uint weaponId = 0;
                uint clothId = 0;
                uint renderId = 0;

                byte weaponStren = 0;
                byte clothStren = 0;
                byte renderStren = 0;

                if (tempRankInfo.goodsList.Count >= 0)
                {
                    foreach (PCustomDataType.PGoods equip in tempRankInfo.goodsList)
                    {
                        SysEquipVo equipVo = BaseDataMgr.instance.GetDataById<SysEquipVo>(equip.goodsId);
                        // A pos 1 item sets weaponId only if none is set, while pos 7 always
                        // overrides it and sets the strength. So pos 7 wins in either list order:
                        // with [pos 7 A, pos 1 B] weaponId stays A, and with [pos 1 B, pos 7 A] it
                        // ends as A. A pos 1 weapon keeps strength 0.
                        if (equipVo.pos == 1 && weaponId == 0)
                        {
                            weaponId = (uint)equipVo.id;
                        }
                        else if (equipVo.pos == 7)
                        {
                            weaponId = (uint)equipVo.id;
                            weaponStren = equip.equip[0].stren;
                        }
                        else if (equipVo.pos == 8)
                        {
                            clothId = (uint)equipVo.id;
                            clothStren = equip.equip[0].stren;
                        }
                        else if (equipVo.pos == 9)
                        {
                            renderId = (uint)equipVo.id;
                            renderStren = equip.equip[0].stren;
                        }
                    }
                }

                // The model is created asynchronously; LoadRoleImage places it when the callback
                // runs.
                RoleDisplay RoleModel = new RoleDisplay();

                RoleModel.CreateRole(
                    tempRankInfo.role[0].job,
                    weaponId,
                    weaponStren,
                    clothId,
                    clothStren,
                    renderId,
                    renderStren,
                    obj =>
                    {
                        LoadRoleImage(RoleModel, obj);
                    });

                // Level and name are joined with no separator, so level 30 and name X give
                // "Lv.30X".
                name.text = "Lv." + tempRankInfo.role[0].lvl + tempRankInfo.role[0].name;
                zhanli.text = tempRankInfo.role[0].fightpoint.ToString();
                vip.text = tempRankInfo.role[0].vip.ToString();


                NGUITools.SetActive(vip, tempRankInfo.role[0].vip > 0);

                if (GameConfig.FuncMode == FUNCTION_MODE.TW_CHECK)
                {
                    NGUITools.SetActive(vip, false);
                }

                SetEquipInfo(tempRankInfo.goodsList);
            }

            currentPRank = tempRankInfo;
        }

        /// <summary>
        /// Destroys any previous model before taking the new one, so only the latest callback's
        /// model stays. If the view has already closed, the new RoleModel is disposed and not
        /// attached. The model is turned 180 degrees about the up axis and scaled to 0.7 of its
        /// current scale. The spin control drives its first child.
        /// </summary>
        void LoadRoleImage(RoleDisplay RoleModel, GameObject obj)
        {
            if (role != null)
            {
                UnityEngine.Object.Destroy(role);
                role = null;
            }
            if (!IsOpened)
            {
                RoleModel.Dispose();
                return;
            }
            role = obj;

            role.transform.parent = this.FindChild("modelContianer").transform;
            role.transform.localPosition = Vector3.zero;
            role.transform.localRotation = Quaternion.AngleAxis(180.0f, Vector3.up);
            role.transform.localScale *= 0.7f;

            spin.target = role.transform.GetChild(0);

            BoxCollider bc = RoleModel.GoCloth.GetComponentInChildren<BoxCollider>();
            if (bc != null)
            {
                bc.enabled = false;
            }

            // 城中待机动作
            RoleModel.GoCloth.GetComponent<ActionMgr>().CheckIsShowCityState(DisplayType.PLAYER, (int)MapType.MAP_CITY);
        }

        void OnRoleRankInfoClick(GameObject obj)
        {
            // The name is the zero-padded index set in SetRankInfo, so "0003" parses to 3.
            int num = int.Parse(obj.name);
            SetSelectedPos(num);
        }

        bool init;
        /// <summary>
        /// Current ranking type, 0 until the first SetRank.
        /// </summary>
        ushort type;
        RankInfoMsg_20_1 RankMsg;
        /// <summary>
        /// Set on a type change and cleared after row 0 is selected. It stays set through empty or
        /// null messages, so the first non-empty message still selects row 0.
        /// </summary>
        bool isNew = false;
        /// <summary>
        /// A null msg means no data yet. It hides addMore, requests data through
        /// TopListView.AddMore and opens the waiting view. Otherwise addMore stays visible while
        /// page &lt; pageSum, so page 2 of 5 shows it.
        /// </summary>
        public void SetRank(ushort type, RankInfoMsg_20_1 msg)
        {
            if (this.type != type)
            {
                isNew = true;
                disableAllRankInfo();
            }

            RankMsg = msg;
            this.type = type;
            if (RankMsg == null)
            {
                addMore.SetActive(false);

                TopListView.Instance.AddMore();

                WaitingView.Instance.OpenView();
            }
            else
            {
                addMore.SetActive(RankMsg.page < RankMsg.pageSum);

                SetRankTitle(type);
                SetRankInfo(type, RankMsg);

                if (RankMsg.info.Count > 0)
                {
                    TopListView.Instance.noneObj.SetActive(false);

                    spin.gameObject.SetActive(true);
                    rightObj.SetActive(true);
                    if (isNew)
                    {
                        SetSelectedPos(0);
                        isNew = false;
                    }
                    // The init flag makes the scroll reset happen only on the first non-empty
                    // message.
                    if (!init)
                    {
                        init = true;
                        this.scrollView.ResetPosition();
                    }
                }
                else
                {
                    // An empty list hides the model area, the right panel and the highlight, and
                    // shows TopListView's none object.
                    spin.gameObject.SetActive(false);
                    rightObj.SetActive(false);

                    selected.SetActive(false);

                    TopListView.Instance.noneObj.SetActive(true);
                }
            }


            if (GameConfig.FuncMode == FUNCTION_MODE.TW_CHECK)
            {
                NGUITools.SetActive(this.vip, false);
            }
        }

        public override com.game.module.test.ViewLayer layerType
        {
            get { return com.game.module.test.ViewLayer.NoneLayer; }
        }
    }
}
