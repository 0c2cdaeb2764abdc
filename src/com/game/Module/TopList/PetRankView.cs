/*
 * Shows a paged pet ranking and a detail panel for one chosen entry. SetRank takes a rank message
 * and its type, fills or clones list rows from a hidden template, and shows the viewer's own
 * position and a refresh time. Clicking a row moves the highlight onto it and fills the left panel
 * with that pet's grade, stars, skills, embedded items and a 3D model; a button opens a popup of
 * its positive attributes. The model loads asynchronously, and only the display for the latest
 * request is attached to the spin control. Init must run first because every other method uses the
 * widgets it caches.
 */
using System;
using System.Collections.Generic;
using com.game.module.test;
using UnityEngine;
using com.game.manager;
using com.game.data;
using com.u3d.bases.display;
using com.u3d.bases.display.character;
using com.game.Public.UICommon;
using Com.Game.Module.Manager;
using com.game.vo;
using com.game.module.SystemData;
using Com.Game.Module.Waiting;
using com.game.utils;
using Com.Game.Module.Trump;
using Proto;
using com.game.module.effect;

namespace Com.Game.Module.TopList
{
    class PetRankView : BaseView<PetRankView>
    {
        /// <summary>
        /// Row objects cloned from itemMode, indexed by rank position; they are reused across pages
        /// and types and only hidden, never destroyed, when the type changes.
        /// </summary>
        private List<GameObject> rankInfoList;
        private GameObject self;
        /// <summary>
        /// Highlight object that is reparented under whichever row is selected.
        /// </summary>
        private GameObject selected;
        /// <summary>
        /// Index into RankMsg.info of the highlighted row; ShowProperty reads it to find the entry
        /// whose attributes it lists.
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
        /// <summary>
        /// Entry last shown in the left panel, compared by reference so the panel and model are
        /// rebuilt only when a different entry object is selected.
        /// </summary>
        private PCustomDataType.PRank currentPRank;
        private UILabel name;
        private UILabel vip;
        private UILabel zhanli;
        private UILabel timeLabel;

        /// <summary>
        /// Rank type of the previous SetRank call; a change clears the list and forces the first
        /// row to be selected again.
        /// </summary>
        private ushort type;
        /// <summary>
        /// Lets the scroll view be reset only once, on the first non-empty data after Init.
        /// </summary>
        private bool init;
        private GameObject property;

        private RankInfoMsg_20_1 RankMsg;
        private PetDisplay petDisplay;
        /// <summary>
        /// Vo of the most recent model request; load callbacks carrying any other vo are discarded.
        /// </summary>
        private TrumpVo pendingTrumpVo;
        private readonly int RankNum = 10;

        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        protected override void Init()
        {
            init = false;
            type = 0;
            rankInfoList = new List<GameObject>();
            grid = FindInChild<UIGrid>("right/list/container/oncenter");
            scrollView = FindInChild<UIScrollView>("right/list/container");
            itemMode = FindChild("right/list/container/oncenter/0");
            // The template stays hidden; clones are switched on one by one in setSingleRankInfo.
            itemMode.SetActive(false);
            addMore = FindChild("right/list/container/oncenter/z");
            // Paging is delegated to TopListView rather than handled here.
            addMore.GetComponent<UIWidgetContainer>().onClick = this.AddMore;
            self = FindChild("right/self");
            left = FindChild("left");
            left.SetActive(false);
            selected = FindChild("right/select");
            selected.SetActive(false);
            rightObj = FindChild("right");

            name = FindInChild<UILabel>("left/name");
            vip = FindInChild<UILabel>("left/vipLabel");
            zhanli = FindInChild<UILabel>("left/zl");
            timeLabel = FindInChild<UILabel>("right/Time");

            spin = FindInChild<SpinWithMouse>("modelbg");

            property = FindChild("property");
            property.SetActive(false);
            FindInChild<Button>("left/btn_show").onClick = ShowProperty;

            GameObject skillTipTrans = FindChild("tipstalent");
            TrumpSkillTips.Instance.init(skillTipTrans);
            NGUITools.SetLayer(skillTipTrans, LayerMask.NameToLayer("TopUI"));
        }

        private void ShowProperty(GameObject obj) {
            PCustomDataType.PTrump t = RankMsg.info[selectedPos].trump[0]; // left panel is hidden while there is no data
            TrumpVo vo = TrumpLogic.CreateTrumpVo(t);
            SysTrumpVo sys = BaseDataMgr.instance.GetDataById<SysTrumpVo>(t.trumpId);
            NGUITools.FindInChild<UILabel>(property, "content/title1").text = LanguageManager.GetWord("PetRankView_100");
            NGUITools.FindInChild<UILabel>(property, "content/title2").text = LanguageManager.GetWord("PetRankView_200");
            NGUITools.FindInChild<UILabel>(property, "content/txt1").text = sys.desc;
            string str = string.Empty;
            // Adds one "attribute：value" line per property whose value is positive; if none are
            // positive the label ends up empty.
            foreach (var key in vo.propertyDic.Keys)
            {
                if (vo.propertyDic[key] > 0)
                {
                    str += VoUtils.GetRoleAttr((int)key) + "：" + vo.propertyDic[key];
                    str += "\n";
                }
            }
            NGUITools.FindInChild<UILabel>(property, "content/txt2").text = str;
            property.SetActive(true);
        }

        private void AddMore(GameObject obj)
        {
            TopListView.Instance.AddMore();
        }

        /// <summary>
        /// Row i is reused when it exists and otherwise cloned from itemMode and named with a
        /// four-digit index, e.g. 7 becomes "0007", which OnRoleRankInfoClick parses back to 7.
        /// Rows past msg.info.Count keep whatever state they had.
        /// </summary>
        private void SetRankInfo(ushort type, RankInfoMsg_20_1 msg)
        {
            List<PCustomDataType.PRank> list = msg.info;

            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                if (i >= rankInfoList.Count)
                {
                    rankInfoList.Add(NGUITools.AddChild(grid.gameObject, itemMode));
                    rankInfoList[i].name = string.Format("{0:d4}", i);
                    rankInfoList[i].GetComponent<UIWidgetContainer>().onClick = this.OnRoleRankInfoClick;
                }
                setSingleRankInfo(rankInfoList[i], list[i], i);
            }
            // Reposition runs after the loop so the grid lays out rows that were just added.
            grid.Reposition();
            setSelfRankInfo(msg);
            // Kaifu data shows no timestamp; otherwise the label is formatted with the current
            // server time.
            if (TopListView.Instance.isKaifuData)
            {
                timeLabel.text = string.Empty;
            }
            else
            {
                timeLabel.text = string.Format(LanguageManager.GetWord("PetRankView_300"), TimeUtil.GetTime(ServerTime.Instance.Timestamp));
            }
        }

        private void setSelfRankInfo(RankInfoMsg_20_1 msg)
        {
            // A position of 0 means the viewer is not ranked, so the out-of-rank text is shown in
            // place of a number.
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
        /// Fills one row from the entry's first pet and its role name. Indexes 0 to 2 get a medal
        /// sprite plus an effect and hide the number; any other index shows index + 1, e.g. index 3
        /// shows "4".
        /// </summary>
        private void setSingleRankInfo(GameObject obj, PCustomDataType.PRank rank, int index)
        {
            PCustomDataType.PTrump t = rank.trump[0];
            SysTrumpVo trump = BaseDataMgr.instance.GetDataById<SysTrumpVo>(t.trumpId);
            NGUITools.FindInChild<UILabel>(obj, "name").text = rank.role[0].name;
            NGUITools.FindInChild<UILabel>(obj, "petName").text = TrumpLogic.GetGradeDes(t.quality,trump.name);
            NGUITools.FindInChild<UILabel>(obj, "zhanli").text = t.fightPoint.ToString();
            NGUITools.FindInChild<UILabel>(obj, "lv").text = "Lv." + t.level.ToString();
            NGUITools.FindInChild<UISprite>(obj, "job").spriteName = UIUtils.GetFiveImageName(trump.title);
            UILabel lbNum = NGUITools.FindInChild<UILabel>(obj, "num");
            UISprite spNum = NGUITools.FindInChild<UISprite>(obj, "background");
            switch (index)
            {
                case 0:
                    // The medal and effect are set up only while the background is inactive and
                    // has no children, so refreshing a reused top-three row does not stack a
                    // second effect.
                    if (!spNum.gameObject.activeSelf && spNum.gameObject.gameObject.transform.childCount == 0)
                    {
                        spNum.spriteName = "icon_LVone";
                        string url = UrlUtils.GetUIEffectUrl("30027");
                        // The load is asynchronous; the IsOpened check keeps an effect that
                        // arrives after the view has closed from being attached.
                        AssetManager.Instance.LoadAsset<GameObject>(url, (obj1)=> {
                            if (obj1 != null && IsOpened)
                            {
                                CommonEffectControler.DoGameObject(NGUITools.AddChild(spNum.gameObject, obj1), url);
                            }
                        });
                        NGUITools.SetActive(spNum, true);
                    }
                    NGUITools.SetActive(lbNum, false);
                    break;
                case 1:
                    if (!spNum.gameObject.activeSelf && spNum.gameObject.gameObject.transform.childCount == 0)
                    {
                        spNum.spriteName = "icon_LVtwo";
                        string url = UrlUtils.GetUIEffectUrl("30026");
                        AssetManager.Instance.LoadAsset<GameObject>(url, (obj1) =>
                        {
                            if (obj1 != null && IsOpened)
                            {
                                CommonEffectControler.DoGameObject(NGUITools.AddChild(spNum.gameObject, obj1), url);
                            }
                        });
                        NGUITools.SetActive(spNum, true);
                    }
                    NGUITools.SetActive(lbNum, false);
                    break;
                case 2:
                    if (!spNum.gameObject.activeSelf && spNum.gameObject.gameObject.transform.childCount == 0)
                    {
                        spNum.spriteName = "icon_LVthree";
                        string url = UrlUtils.GetUIEffectUrl("30025");
                        AssetManager.Instance.LoadAsset<GameObject>(url, (obj1) =>
                        {
                            if (obj1 != null && IsOpened)
                            {
                                CommonEffectControler.DoGameObject(NGUITools.AddChild(spNum.gameObject, obj1), url);
                            }
                        });
                        NGUITools.SetActive(spNum, true);
                    }
                    NGUITools.SetActive(lbNum, false);
                    break;
                default:
                    lbNum.text = (index + 1).ToString();
                    NGUITools.SetActive(lbNum, true);
                    NGUITools.SetActive(spNum, false);
                    break;
            }
            obj.SetActive(true);
        }

        private void disableAllRankInfo()
        {
            // Rows are only hidden so that later SetRankInfo calls can reuse them.
            scrollView.ResetPosition();
            foreach (GameObject obj in rankInfoList)
            {
                obj.SetActive(false);
            }
        }

        private void SetSelectedPos(int pos)
        {
            // Parenting the highlight to the row and zeroing its local position puts it on the
            // row's origin, so it moves with the list when it scrolls.
            selected.transform.parent = rankInfoList[pos].transform;
            selected.transform.localPosition = Vector3.zero;
            selected.SetActive(true);
            selectedPos = pos;
            SetSelectedRoleInfo(pos);
        }

        private void SetSelectedRoleInfo(int pos)
        {
            left.SetActive(true);
            PCustomDataType.PRank r = RankMsg.info[pos];
            // When the same entry object is selected again, the icon, stars, skills, equipment and
            // model are left as they are and no new model is loaded.
            if (currentPRank != r)
            {
                PCustomDataType.PTrump t = r.trump[0];
                uint trumpId = t.trumpId;
                SysTrumpVo trump = BaseDataMgr.instance.GetDataById<SysTrumpVo>(trumpId);
                FindInChild<UISprite>("left/top/icon").spriteName = UIUtils.GetFiveImageName(trump.title);
                FindInChild<UILabel>("left/top/desc").text = trump.type_desc;
                UILabel nameLbale = FindInChild<UILabel>("left/top/name");
                nameLbale.text = TrumpLogic.GetGradeDes(t.quality, trump.name);
                TrumpVo trumpModelVo = TrumpLogic.CreateTrumpVo(t);
                loadTrumpModel(trumpModelVo);
                // Star objects 1 to 7 are shown up to t.star, e.g. a star value of 3 shows 1 to 3
                // and hides 4 to 7.
                for (int i = 1; i <= 7; i++)
                {
                    FindChild("left/top/stars/" + i).SetActive(i <= t.star ? true : false);
                }
                showPetSkill(trumpModelVo);
                showEquip(t);
            }
            // Stored after the rebuild so the next selection of this same entry skips the work
            // above.
            currentPRank = r;
        }

        /// <summary>
        /// embedItems keys are 1-based slot numbers mapped into a five-slot array, e.g. key 2 with
        /// val 1001 lands in idLst[1] and shows in "left/zhuanbei/2". Entries with val 0 are
        /// skipped, and an empty slot is cleared and its Label shown.
        /// </summary>
        private void showEquip(PCustomDataType.PTrump trump)
        {
            uint[] idLst = new uint[5];
            for (int i = 0; i < trump.embedItems.Count; i++)
            {
                if (trump.embedItems[i].val > 0)
                {
                    idLst[trump.embedItems[i].key - 1] = trump.embedItems[i].val;
                }
            }
            for (int i = 0; i < idLst.Length; i++)
            {
                GameObject obj = FindChild("left/zhuanbei/" + (i + 1));
                // AddMissingComponent returns the existing ItemContainer on later calls, so each
                // slot keeps a single container.
                ItemContainer item = NGUITools.AddMissingComponent<ItemContainer>(obj).initContainer();
                var icon = NGUITools.FindInChild<UILabel>(obj, "Label");
                if (idLst[i] > 0)
                {
                    item.setGoods(idLst[i], 0, true);
                    item.updateGoodsSprite();
                    NGUITools.SetActive(icon, false);
                }
                else 
                {
                    item.Clear();
                    NGUITools.SetActive(icon, true);
                }
            }
        }

        /// <summary>
        /// Slot 1 shows the talent skill; slots 2 to 4 show normalSkillList[0] to [2], but only
        /// when that skill exists and is open. Other slots get an empty sprite and show their
        /// Label.
        /// </summary>
        private void showPetSkill(TrumpVo trump)
        {
            List<GameObject> skills = new List<GameObject>();
            for (int i = 1; i <= 4; i++)
            {
                skills.Add(FindChild("left/jineng/" + i));
                // Each call replaces the previous press handler, so tips always describe the pet
                // most recently shown.
                FindInChild<Button>("left/jineng/" + i).onPress = (go, value) =>
                {
                    onPetSkillPress(go, value, trump);
                };
            }

            UISprite sprite;
            List<TrumpNormalSkillVo> normals = trump.normalSkillList;

            for (int i = 0; i < skills.Count; i++)
            {
                sprite = NGUITools.FindInChild<UISprite>(skills[i], "icon");
                sprite.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
                var icon = NGUITools.FindInChild<UILabel>(skills[i], "Label");
                if (i == 0)
                {
                    // Slot 1 is filled from talentSkill without an open check, unlike the normal
                    // skills.
                    SysSkillBaseVo index0 = BaseDataMgr.instance.GetSysSkillBaseVo(trump.talentSkill);
                    sprite.spriteName = index0.icon.ToString();
                    NGUITools.SetActive(icon, false);
                }
                else if (i <= normals.Count && normals[i - 1].isOpen)
                {
                    sprite.spriteName = normals[i - 1].skillInfo.icon.ToString();
                    NGUITools.SetActive(icon, false);
                }
                else
                {
                    sprite.spriteName = string.Empty;
                    NGUITools.SetActive(icon, true);
                }
            }
        }

        /// <summary>
        /// The button name "1" to "4" becomes index 0 to 3: index 0 shows the talent tip, others
        /// the normal skill at index - 1 if it is open. The x offset grows with the index, e.g. the
        /// normal skill at index 2 uses -60 + 2*45 = 30. Releasing the button closes the tip.
        /// </summary>
        private void onPetSkillPress(GameObject go, bool value, TrumpVo trumpModelVo)
        {
            if (trumpModelVo == null)
                return;
            if (value)
            {
                int index = int.Parse(go.name) - 1;
                if (index >= 1)
                {
                    if (index <= trumpModelVo.normalSkillList.Count && trumpModelVo.normalSkillList[index - 1].isOpen)
                    {
                        TrumpSkillTips.Instance.ShowNormalSkillTips(trumpModelVo.normalSkillList[index - 1], -60 + index * 45, -100);
                    }
                }
                else
                {
                    TrumpSkillTips.Instance.ShowTalentSkillTips(trumpModelVo, -60 + index * 55, -100);
                }
            }
            else
            {
                TrumpSkillTips.Instance.CloseView();
            }
        }

        /// <summary>
        /// The old display is disposed before the new request, and pendingTrumpVo is recorded so
        /// onTrumpModelLoadBack can tell which result is current.
        /// </summary>
        private void loadTrumpModel(TrumpVo trumpModelVo)
        {
            if (petDisplay != null)
            {
                petDisplay.Dispose();
                petDisplay = null;
            }
            trumpModelVo.ModelLoadCallBack = onTrumpModelLoadBack;
            pendingTrumpVo = trumpModelVo;
            PetDisplay.CreatePet(trumpModelVo);
        }

        private void onTrumpModelLoadBack(BaseDisplay go)
        {
            // Only the display for the most recent loadTrumpModel request is kept. Displays from
            // earlier requests are disposed.
            PetDisplay display = (PetDisplay)go;
            if (!object.ReferenceEquals(display.GetVo(), pendingTrumpVo))
            {
                display.Dispose();
                return;
            }
            // A matching display is attached only while no display is held; loadTrumpModel clears
            // petDisplay before each request.
            if (petDisplay == null)
            {
                petDisplay = (PetDisplay)go;
                setModel();
            }
        }

        /// <summary>
        /// The spin control rotates the model's first child. Each axis of the scale is model_radio
        /// times ModelDisplayScale, e.g. 1.5 and 2 give 3. The Y rotation comes from show_angle,
        /// the model moves to the Mode layer, and its collider is switched off.
        /// </summary>
        private void setModel()
        {
            spin.target = petDisplay.GoBase.transform.GetChild(0);
            spin.speed = 3.0f;
            TrumpVo trumpModelVo = (TrumpVo)petDisplay.GetVo();
            float scale1 = TrumpView.ModelDisplayScale(trumpModelVo.trumpId);
            petDisplay.GoBase.transform.parent = FindChild("modelContianer").transform;
            petDisplay.GoBase.transform.localPosition = Vector3.zero;
            petDisplay.GoBase.transform.localRotation = Quaternion.Euler(petDisplay.GoBase.transform.localRotation.x, trumpModelVo.SysTrump.show_angle, petDisplay.GoBase.transform.localRotation.z);
            petDisplay.GoBase.transform.localScale = new Vector3(trumpModelVo.SysTrump.model_radio * scale1, trumpModelVo.SysTrump.model_radio * scale1, trumpModelVo.SysTrump.model_radio * scale1);
            NGUITools.SetLayer(petDisplay.GoBase, LayerMask.NameToLayer("Mode"));
            petDisplay.BoxCollider.enabled = false;

        }

        private void OnRoleRankInfoClick(GameObject obj)
        {
            // Row names are the zero-padded indexes set in SetRankInfo, so the parsed value is the
            // row's position in RankMsg.info.
            int pos = Int32.Parse(obj.name);
            SetSelectedPos(pos);
        }
        /// <summary>
        /// Set when the type changes or data is missing, so the next non-empty data selects the
        /// first row automatically.
        /// </summary>
        private bool isNew;
        /// <summary>
        /// Stores the message as the current data, then either shows a waiting state, fills the
        /// list, or shows the empty placeholder, depending on whether msg is null or has entries.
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
            // With no message, the detail panel and paging button are hidden, a page is requested
            // through TopListView and the waiting view opens.
            if (RankMsg == null)
            {
                addMore.SetActive(false);
                left.SetActive(false);
                isNew = true;
                TopListView.Instance.AddMore();
                WaitingView.Instance.OpenView();
            }
            else
            {
                // The paging button shows only while pages remain, e.g. page 2 of 3 shows it and
                // page 3 of 3 hides it.
                addMore.SetActive(RankMsg.page < RankMsg.pageSum);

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
                    if (!init)
                    {
                        init = true;
                        scrollView.ResetPosition();
                    }
                }
                else
                {
                    // An empty ranking hides the list, model and highlight and shows TopListView's
                    // placeholder in their place.
                    spin.gameObject.SetActive(false);
                    rightObj.SetActive(false);
                    selected.SetActive(false);
                    left.SetActive(false);

                    TopListView.Instance.noneObj.SetActive(true);
                }
            }
        }
    }
}
