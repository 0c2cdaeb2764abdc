/*
 * Runs the duel lobby panel. Init wires the buttons to PVPDuelMode match requests, the rules
 * window, the trump choice window, the shop and the rank view. It also caches widgets, hides the
 * matching and match-found groups, and asks the mode for the player's duel info. The mode raises
 * dataUpdated with an integer code, and UpdatePVPDuelView turns each code into one panel change.
 * updateInfo and GetMoreRankItem fill rank rows and share currShowRankIndex as the running row
 * count. The player's role model and the pet model load asynchronously, and each load callback
 * disposes its result if the view has already closed.
 */
using System;
using System.Collections.Generic;
using com.game.consts;
using com.game.manager;
using com.game.module.test;
using com.game.vo;
using com.u3d.bases.display;
using com.u3d.bases.display.character;
using Com.Game.Module.Manager;
using Com.Game.Module.Role;
using UnityEngine;
using com.game.module.map;

namespace Com.Game.Module.PvpDuel
{
    /// <summary>
    /// Reached through Singleton&lt;PVPDuelView&gt;.Instance, which PVPFightView uses to set
    /// needUpdateInfo when a fight view closes.
    /// </summary>
    public class PVPDuelView : BaseView<PVPDuelView>
    {
        /// <summary>
        /// Vo of the trump currently shown as the pet model. Null means no pet model is loaded or
        /// pending, and ShowTrumpInfo checks this to decide whether to start a new load.
        /// </summary>
        private TrumpVo trumpModelVo;

        /// <summary>
        /// Set to true from outside this class (PVPFightView does so on close). Update then
        /// requests fresh info once, puts the role back into its "idel" action and clears the flag.
        /// </summary>
        public bool needUpdateInfo;

        private Role.RoleDisplay RoleModel;
        private PetDisplay petDisplay;
        private GameObject matching;
        private GameObject matchOk;
        private UIGrid rankGrid;
        private GameObject itemTemplate;
        private UIWidgetContainer moreLab;
        private GameObject petObj;
        private GameObject noneObj;
        private UILabel matchTime;
        private UISprite enemyHead;
        private UILabel enemyName;
        private UILabel myjf;
        private UILabel mypm;
        private UILabel longhuNum;
        private Button btn_st;
        /// <summary>
        /// Number of rank rows filled so far. setRankItem advances it and names each row from it.
        /// GetMoreRankItem appends from it, and updateInfo reads it as the number of rows to
        /// refresh and then resets it to zero.
        /// </summary>
        private int currShowRankIndex;

        #region propertys

        public override string url
        {
            get { return "UI/PvpDuel/PVPDuelView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.MiddleLayer; }
        }

        public override bool IsFullUI
        {
            get { return false; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        public override ViewType viewType
        {
            get { return ViewType.CityView; }
        }

        public override int panelID
        {
            // Passed to the rules window in Init so that window knows which panel opened it.
            get { return 61; }
        }

        #endregion

        protected override void Init()
        {
            UIWidgetContainer ruleBtn = FindInChild<UIWidgetContainer>("rule");
            ruleBtn.onClick = delegate(GameObject go)
            {
                com.game.Public.Rules.RulesView.instance.ShowWindow(panelID, null);
            };

            UIWidgetContainer btn_close = FindInChild<Button>("btn_close");
            btn_close.onClick = delegate(GameObject obj)
            {
                CloseView();
            };

            btn_st = FindInChild<Button>("btn_start");
            // The start button is enabled only while the mode's ShowTips flag is set; update code
            // 8 re-reads the same flag later.
            btn_st.isEnabled = Singleton<PVPDuelMode>.Instance.ShowTips;
            btn_st.onClick = delegate(GameObject obj)
            {
                // The matching group is not shown here; it appears only when the mode raises
                // update code 2, and code 3 hides it.
                Singleton<PVPDuelMode>.Instance.ApplyMatch(true);
            };

            UIWidgetContainer btn_cel = FindInChild<Button>("matching/btn_cel");
            btn_cel.onClick = delegate(GameObject obj)
            {
                Singleton<PVPDuelMode>.Instance.ApplyMatch(false);
            };

            UIWidgetContainer btnSetPet = FindInChild<Button>("btn_setpet");
            btnSetPet.onClick = delegate(GameObject obj)
            {
                // When a choice is confirmed, TurmpChoiceCallBack redraws the trump slots from the
                // choice data.
                Singleton<Trump.TrumpChoiceControl>.Instance.OpenTurmpChoiceView(Trump.TrumpChoiceType.OnPvpDuel,
                    TurmpChoiceCallBack);
            };

            UIWidgetContainer btnExchange = FindInChild<Button>("longhu/btn_go");
            btnExchange.onClick = delegate(GameObject obj)
            {
                Singleton<com.game.module.Mall.MallShopView>.Instance.OpenView(com.game.module.Mall.MallShopView.OpenType.Conversion,
                    com.game.consts.StoreShopConst.StoreType.LongHuScoreStore);
            };

            UIWidgetContainer btnRank = FindInChild<Button>("longhu/btn_jl");
            btnRank.onClick = delegate(GameObject obj) { Singleton<PVPDuelRankView>.Instance.OpenView(); };

            matching = FindChild("matching");
            matchOk = FindChild("matchOk");

            rankGrid = FindInChild<UIGrid>("longhu/panel/list");
            // Extra rows are cloned from this template. The first rows are existing grid children
            // named "01", "02" and so on, which updateInfo looks up by name.
            itemTemplate = rankGrid.FindChild("itemTemplate");
            moreLab = rankGrid.FindInChild<UIWidgetContainer>("more");
            moreLab.onClick = GetMoreRankItem;

            petObj = FindChild("pet");
            noneObj = FindChild("longhu/none");

            longhuNum = FindInChild<UILabel>("longhu/num");
            matchTime = FindInChild<UILabel>("matching/time");
            myjf = FindInChild<UILabel>("longhu/myjf");
            mypm = FindInChild<UILabel>("longhu/mypm");

            UISprite myHead = FindInChild<UISprite>("matchOk/headMy");
            enemyHead = FindInChild<UISprite>("matchOk/headEnemy");
            // Both heads share one atlas, so update code 4 only has to change the enemy's
            // spriteName.
            enemyHead.atlas = myHead.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            myHead.spriteName = Singleton<RoleMode>.Instance.GetPlayerHeadSpriteName(MeVo.instance.job);

            enemyName = FindInChild<UILabel>("matchOk/headEnemy/name");
            FindInChild<UILabel>("matchOk/headMy/name").text = MeVo.instance.Name;

            matching.SetActive(false);
            matchOk.SetActive(false);

            // Both groups are moved to the Viewport layer together with all their children.
            NGUITools.SetLayer(matching, LayerMask.NameToLayer("Viewport"));
            NGUITools.SetLayer(matchOk, LayerMask.NameToLayer("Viewport"));

            // Collects the slots named trumps/1 to trumps/4 in order. ShowTrumpInfo fills one slot
            // per fight trump and blanks the remaining slots.
            for (int i = 0; i < 4; i++)
            {
                GameObject fightTrumpObj = NGUITools.FindChild(gameObject, "trumps/" + (((i + 1).ToString())));
                FightTrumpObjs.Add(fightTrumpObj);
            }
            txtFightVaule = FindInChild<UILabel>("trumps/zhanli");
            // The panel refreshes when the mode later raises dataUpdated with code 1, which runs
            // updateInfo.
            Singleton<PVPDuelMode>.Instance.ApplyMyPVPInfo();
        }

        private void TurmpChoiceCallBack()
        {
            // Takes the same drawing path as updateInfo, but uses the stored choice data's
            // activeList instead of MyInfo.arrayList.
            Proto.TrumpActiveMsg_38_14 trumpActiveDic = Singleton<Trump.TrumpChoiceMode>.Instance.getChoiceData(16);
            ShowTrumpInfo(trumpActiveDic.activeList);
        }

        public override void RegisterUpdateHandler()
        {
            // Every mode update code reaches UpdatePVPDuelView. CancelUpdateHandler removes the
            // same delegate, so a closed view gets no updates.
            Singleton<PVPDuelMode>.Instance.dataUpdated += UpdatePVPDuelView;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<PVPDuelMode>.Instance.dataUpdated -= UpdatePVPDuelView;
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<ExperienceView>.Instance.CloseView();
            // The role model is built once and kept across reopenings until Destroy disposes it.
            // Building is asynchronous and finishes in LoadRoleCallBack.
            if (RoleModel == null)
            {
                RoleModel = new Role.RoleDisplay();
                RoleModel.CreateRole(
                    MeVo.instance.job,
                    MeVo.instance.WeaponId, MeVo.instance.WeaponStar,
                    MeVo.instance.fashionId, MeVo.instance.FashionStar,
                    MeVo.instance.WingId, MeVo.instance.WingStar,
                    LoadRoleCallBack);
            }

            updateInfo();
        }

        public void LoadRoleCallBack(GameObject go)
        {
            // Continues only when both the base and cloth objects exist, because the steps below
            // use both of them.
            if (RoleModel != null && RoleModel.GoBase != null && RoleModel.GoCloth != null)
            {
                // If the view closed during loading, the model is disposed and RoleModel is
                // cleared so the next open builds it again.
                if (!IsOpened)
                {
                    RoleModel.Dispose();
                    RoleModel = null;
                    return;
                }
                RoleModel.GoBase.transform.parent = FindChild("model").transform;
                NGUITools.SetActive(RoleModel.GoBase, true);
                RoleModel.GoBase.transform.localPosition = Vector3.zero;
                // Turns the model half a turn around the vertical axis relative to its new parent.
                RoleModel.GoBase.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
                RoleModel.GoCloth.GetComponent<ActionMgr>().CheckIsShowCityState(DisplayType.PLAYER, (int)MapType.MAP_CITY);
                // With its collider off, the cloth no longer receives clicks or raycasts on the
                // panel.
                RoleModel.GoCloth.GetComponent<BoxCollider>().enabled = false;
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            // Both models are released here. Clearing trumpModelVo makes the next ShowTrumpInfo
            // start a fresh pet load.
            if (RoleModel != null)
            {
                RoleModel.Dispose();
                RoleModel = null;
            }
            if (petDisplay != null)
            {
                petDisplay.Dispose();
                petDisplay = null;
            }
            trumpModelVo = null;
        }

        /// <summary>
        /// Time when the matching label next changes, which limits the dot animation to one step
        /// per second.
        /// </summary>
        private float nextTime;

        public override void Update()
        {
            if (matching != null && matching.activeInHierarchy)
            {
                if (Time.time > nextTime)
                {
                    nextTime = Time.time + 1;
                    string str = LanguageManager.GetWord("PVPDuelView_100");
                    // The dot count cycles 0 to 3 with whole seconds of Time.time; for example, at
                    // 6.4 seconds, 6 % 4 gives two dots.
                    int point = (int)Time.time % 4;
                    for (int i = 0; i < point; i++)
                    {
                        str += ".";
                    }
                    matchTime.text = str;
                }
            }
            // The flag is handled only while the panel is visible; otherwise it stays set until
            // the panel is shown again.
            if (needUpdateInfo && gameObject.activeInHierarchy)
            {
                Singleton<PVPDuelMode>.Instance.ApplyMyPVPInfo();
                if (RoleModel != null && RoleModel.Controller != null && RoleModel.Controller.ACTControler != null)
                {
                    RoleModel.Controller.ACTControler.SetImmediately("idel");
                }
                needUpdateInfo = false;
            }
        }

        private void UpdatePVPDuelView(object sender, int code)
        {
            // Each code maps to one panel change. Codes without a case, such as 6, are ignored.
            switch (code)
            {
                case 1:
                    updateInfo();
                    break;
                case 2:
                    matching.SetActive(true);
                    break;
                case 3:
                    matching.SetActive(false);
                    break;
                // The match is found: the matching group is swapped for matchOk, and the enemy
                // head and name are filled from the mode.
                case 4:
                    matching.SetActive(false);
                    matchOk.SetActive(true);
                    enemyHead.spriteName = Singleton<RoleMode>.Instance.GetPlayerHeadSpriteName(Singleton<PVPDuelMode>.Instance.EnemyJob);
                    enemyName.text = Singleton<PVPDuelMode>.Instance.EnemyName;
                    break;
                case 5:
                    longhuNum.text = Singleton<PVPDuelMode>.Instance.DragonCard.ToString();
                    break;
                case 7:
                    // Hides matchOk and rewinds every tweener under it, including inactive ones,
                    // so its animations start from the beginning the next time code 4 shows it.
                    matchOk.SetActive(false);
                    UITweener[] tweeners = matchOk.GetComponentsInChildren<UITweener>(true);
                    foreach (var tw in tweeners)
                    {
                        tw.ResetToBeginning();
                        tw.enabled = true;
                    }
                    break;
                case 8:
                    // When the button ends up disabled, the matching indicator is hidden too.
                    btn_st.isEnabled = Singleton<PVPDuelMode>.Instance.ShowTips;
                    if (!btn_st.isEnabled)
                    {
                        matching.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }

        #region  碧海情天面板显示

        /// <summary>
        /// Appends up to ten rows after the last filled row. For example, with 23 entries and 5
        /// rows shown, one click adds ranks 6 to 15. The next click adds ranks 16 to 23 and hides
        /// the more label, because fewer than ten remained.
        /// </summary>
        private void GetMoreRankItem(GameObject go)
        {
            int beginIndex = currShowRankIndex;
            int endIndex;
            if (Singleton<PVPDuelMode>.Instance.MyInfo.list.Count - beginIndex >= 10)
            {
                endIndex = beginIndex + 10;
            }
            else
            {
                endIndex = Singleton<PVPDuelMode>.Instance.MyInfo.list.Count;
                moreLab.SetActive(false);
            }

            for (int i = beginIndex; i < endIndex; i++)
            {
                PCustomDataType.PPvpDuelRank data = Singleton<PVPDuelMode>.Instance.MyInfo.list[i];
                GameObject item = NGUITools.AddChild(rankGrid.gameObject, itemTemplate);
                setRankItem(item, data);
            }
            // Lays out the newly added children inside the grid.
            rankGrid.Reposition();
        }

        private void updateInfo()
        {
            longhuNum.text = Singleton<PVPDuelMode>.Instance.DragonCard.ToString();
            // With no info, the grid is hidden and the score, rank and trump slots keep their old
            // values.
            if (Singleton<PVPDuelMode>.Instance.MyInfo == null)
            {
                rankGrid.SetActive(false);
                return;
            }
            else
            {
                if (Singleton<PVPDuelMode>.Instance.MyInfo.list.Count > 0)
                {
                    noneObj.SetActive(false);
                    rankGrid.SetActive(true);
                    // The more label appears only when there are more than the five rows shown by
                    // default.
                    moreLab.SetActive((Singleton<PVPDuelMode>.Instance.MyInfo.list.Count > 5));
                }
            }

            // Refreshes as many rows as were last counted, or five if none were counted, then
            // resets the counter so setRankItem numbers again from 1. For example, after 15 rows
            // were loaded, rows 01 to 15 are rewritten.
            int needShowCount = currShowRankIndex == 0 ? 5 : currShowRankIndex;
            currShowRankIndex = 0;
            myjf.text = Singleton<PVPDuelMode>.Instance.MyInfo.score.ToString();
            // A rank of 0 shows the PVPDuelView_200 text instead of a number.
            mypm.text = Singleton<PVPDuelMode>.Instance.MyInfo.myRank == 0
                ? LanguageManager.GetWord("PVPDuelView_200")
                : Singleton<PVPDuelMode>.Instance.MyInfo.myRank.ToString();

            for (int i = 0; i < needShowCount; i++)
            {
                // Builds the two-digit child name: index 0 gives "01" and index 9 gives "10". This
                // matches the names setRankItem assigns.
                string key = (i + 1) >= 10 ? (i + 1).ToString() : "0" + (i + 1);
                GameObject item = rankGrid.FindChild(key);
                if (i < Singleton<PVPDuelMode>.Instance.MyInfo.list.Count)
                {
                    setRankItem(item, Singleton<PVPDuelMode>.Instance.MyInfo.list[i]);
                }
                else
                {
                    // Rows beyond the list length are hidden rather than removed.
                    item.SetActive(false);
                }
            }

            ShowTrumpInfo(Singleton<PVPDuelMode>.Instance.MyInfo.arrayList);
        }

        private void setRankItem(GameObject item, PCustomDataType.PPvpDuelRank vo)
        {
            // A null entry leaves all four labels empty and does not advance currShowRankIndex.
            // Otherwise, the third filled row shows "3." and is renamed "03".
            item.SetActive(true);
            string name = string.Empty;
            string count = string.Empty;
            string fen = string.Empty;
            string topStr = string.Empty;
            if (vo != null)
            {
                name = vo.name;
                count = vo.winTimes + LanguageManager.GetWord("PVPDuelView_400");
                fen = vo.score.ToString();
                topStr = ++currShowRankIndex + ".";
            }

            NGUITools.FindInChild<UILabel>(item, "top").text = topStr;
            NGUITools.FindInChild<UILabel>(item, "time").text = count;
            NGUITools.FindInChild<UILabel>(item, "fen").text = fen;
            NGUITools.FindInChild<UILabel>(item, "name").text = name;

            //修改item的名称
            item.name = currShowRankIndex >= 10
                ? currShowRankIndex.ToString()
                : "0" + currShowRankIndex;
        }

        /// <summary>
        /// 设置星级
        /// </summary>
        /// <param name="go"></param>
        /// <param name="star"></param>
        private void setStars(GameObject go, uint star)
        {
            // Shows the first star children out of star0 to star6. For example, a star value of 3
            // turns on star0 to star2, and any value of 7 or more shows all seven.
            go.SetActive(true);
            List<GameObject> starList = new List<GameObject>();
            for (int i = 0; i < 7; i++)
            {
                starList.Add(NGUITools.FindChild(go, "stars/star" + i));
            }

            for (int i = 0; i < starList.Count; i++)
            {
                starList[i].SetActive((i < star));
            }
        }

        //我的八仙面板

        private void loadTrumpModel(uint trumpId)
        {
            // Loads the pet model for trumpModelVo, which ShowTrumpInfo assigns before calling
            // this. The finished display arrives in onTrumpModelLoadBack.
            trumpModelVo.ModelLoadCallBack = onTrumpModelLoadBack;
            PetDisplay.CreatePet(trumpModelVo);
        }

        private void onTrumpModelLoadBack(BaseDisplay go)
        {
            // If the view closed while the pet was loading, the loaded display is disposed and no
            // fields change.
            if (!IsOpened)
            {
                go.Dispose();
                return;
            }
            // Clearing the callback stops this vo from calling back into the view again.
            trumpModelVo.ModelLoadCallBack = null;
            petDisplay = go as PetDisplay;
            // The final uniform scale is model_radio times this per-trump display scale; for
            // example, a radio of 2 and a scale of 0.5 give 1 on each axis.
            float scale = Trump.TrumpView.ModelDisplayScale(((TrumpVo)petDisplay.GetVo()).trumpId);
            petDisplay.GoBase.transform.parent = FindChild("pet/modelContianer").transform;
            petDisplay.GoBase.transform.localPosition = Vector3.zero;
            // The Y angle comes from the trump's show_angle.
            petDisplay.GoBase.transform.localRotation = Quaternion.Euler(petDisplay.GoBase.transform.localRotation.x,
                trumpModelVo.SysTrump.show_angle, petDisplay.GoBase.transform.localRotation.z);
            petDisplay.GoBase.transform.localScale = new Vector3(trumpModelVo.SysTrump.model_radio * scale,
                trumpModelVo.SysTrump.model_radio * scale, trumpModelVo.SysTrump.model_radio * scale);
            // Puts the pet and its children on the Mode layer.
            NGUITools.SetLayer(petDisplay.GoBase, LayerMask.NameToLayer("Mode"));
            petDisplay.BoxCollider.enabled = false;
        }

        /// <summary>
        /// 战斗奇珍異兽
        /// </summary>
        private List<GameObject> FightTrumpObjs = new List<GameObject>();

        /// <summary>
        /// Sum of fight for the pet and all filled slots; it is reset at the start of each
        /// ShowTrumpInfo call.
        /// </summary>
        private uint trumpTotalfight;
        private UILabel txtFightVaule;
        
        /// <summary>
        /// 展示我的八仙
        /// </summary>
        private void ShowTrumpInfo(List<PCustomDataType.PActiveTrump> list)
        {
            // Splits the list. A trump whose SysTrump.control is set becomes the pet, and the last
            // such trump wins. Other trumps not reported by TianGongMode.checkHaveTrump become
            // fight ids. Ids the TrumpMode does not know are skipped.
            trumpTotalfight = 0;
            uint petId = 0;
            List<uint> fightTrumpIds = new List<uint>();
            for (int i = 0; i < list.Count; i++)
            {
                TrumpVo trump = Singleton<Trump.TrumpMode>.Instance.GetTrumpById(list[i].id);
                if (trump != null && trump.SysTrump.control)
                {
                    petId = list[i].id;
                }
                else if (trump != null)
                {
                    if (!Singleton<com.game.module.tiangong.TianGongMode>.Instance.checkHaveTrump(trump.trumpId))
                    {
                        fightTrumpIds.Add(list[i].id);
                    }
                }
            }
            if (petId > 0)
            {
                // A different pet id disposes the old display. If the same pet is already loaded,
                // nothing reloads and only its fight is added.
                if (petDisplay != null && petDisplay.GetVo().Id != petId)
                {
                    petDisplay.Dispose();
                    petDisplay = null;
                    trumpModelVo = null;
                }
                if (trumpModelVo == null)
                {
                    trumpModelVo = Singleton<Trump.TrumpMode>.Instance.GetTrumpById(petId);
                    petObj.SetActive(true);
                    NGUITools.FindInChild<UILabel>(petObj, "name").text = trumpModelVo.SysTrump.name;
                    NGUITools.FindInChild<UISprite>(petObj, "five").spriteName = com.game.Public.UICommon.UIUtils.GetFiveImageName(trumpModelVo.SysTrump.title);
                    NGUITools.FindInChild<UILabel>(petObj, "desc").text = trumpModelVo.SysTrump.type_desc;
                    setStars(petObj, trumpModelVo.pTrump.star);
                    loadTrumpModel(petId);
                }
                trumpTotalfight += trumpModelVo.fight;
            }
            else
            {
                // Without a control trump, the pet panel is hidden and any loaded pet display is
                // released.
                petObj.SetActive(false);
                if (petDisplay != null)
                {
                    petDisplay.Dispose();
                    petDisplay = null;
                    trumpModelVo = null;
                }
            }
            for (int i = 0; i < FightTrumpObjs.Count; i++)
            {
                // Slot i shows the i-th fight id. For example, with two ids, slots 1 and 2 get
                // icon, stars, level and five sprite. Slots 3 and 4 get the empty icon and lose
                // their SimpleRepeatButton.
                NGUITools.FindChild(FightTrumpObjs[i], "stars").SetActive(fightTrumpIds.Count > i);
                NGUITools.FindChild(FightTrumpObjs[i], "lv").SetActive(fightTrumpIds.Count > i);
                NGUITools.FindChild(FightTrumpObjs[i], "five").SetActive(fightTrumpIds.Count > i);
                if (fightTrumpIds.Count > i)
                {
                    TrumpVo vo = Singleton<Trump.TrumpChoiceMode>.Instance.getTrumpVoById(fightTrumpIds[i], Trump.TrumpChoiceType.None);
                    uint trumpId = vo.trumpId;
                    trumpTotalfight += vo.fight;
                    Singleton<Manager.ItemManager>.Instance.InitItemByUId(FightTrumpObjs[i], TrumpVo.long2int(vo.Id), ItemType.Trump);
                    setStars(FightTrumpObjs[i], vo.pTrump.star);
                    NGUITools.FindInChild<UILabel>(FightTrumpObjs[i], "lv/lv").text = "Lv." + vo.pTrump.level;
                    NGUITools.FindInChild<UISprite>(FightTrumpObjs[i], "five").spriteName = com.game.Public.UICommon.UIUtils.GetFiveImageName(vo.SysTrump.title);
                }
                else
                {
                    Singleton<Manager.ItemManager>.Instance.InitItem(FightTrumpObjs[i], Singleton<Manager.ItemManager>.Instance.EMPTY_ICON, ItemType.Trump);
                    NGUITools.RemoveComponent<Trump.SimpleRepeatButton>(FightTrumpObjs[i]);
                }
                // Written on every pass, so after the last slot the label holds the full total.
                txtFightVaule.text = trumpTotalfight.ToString();
            }
        }

        #endregion

        public override void OnReConnect()
        {
            // A reconnect closes the panel instead of refreshing it.
            CloseView();
        }
    }
}
