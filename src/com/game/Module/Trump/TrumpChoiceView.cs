/*
 * Drives a lineup screen where the player picks one control trump, held in fightPetId, and up to
 * FIGHT_TRUMP_MAX other trumps, held in fightIdList, for the mode held in type. Init wires the
 * buttons and sends a 38_14 request for that mode. When TrumpChoiceMode raises dataUpdated with a
 * code equal to the mode, DataUpdated rebuilds the dead list, the lineup and the item grids. Each
 * path that changes the lineup ends in updateFightTrumps, which redraws the four slots, the total
 * fight value, the model and the suit icons. ConfirmStart saves the ID list through
 * TrumpChoiceMode, sends a request for three of the modes, and runs the callBack passed to show.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using com.game;
using com.game.module.test;
using com.game.module.Guide;
using com.game.consts;
using Com.Game.Module.Manager;
using com.game.manager;
using com.game.Public.UICommon;
using com.game.sound;
using com.u3d.bases.display;
using com.game.data;
using com.u3d.bases.display.character;
using com.game.vo;
using com.game.Public.Confirm;
using com.game.utils;
using com.game.start;
using PCustomDataType;
using com.game.Public.Message;

namespace Com.Game.Module.Trump {
    /// <summary>
    /// Singleton view whose whole selection state is fightPetId plus fightIdList; setActiveListId
    /// resets both from server data and the click handlers edit them.
    /// </summary>
    class TrumpChoiceView : BaseView<TrumpChoiceView> {
        public delegate void CallBack();

        /// <summary>
        /// Cap on non-control trumps in fightIdList, checked in OnMyTrumpClick and onStartClick; it
        /// equals the number of slot objects Init adds to FightTrumpObjs, so updateFightTrumps has
        /// a slot for each listed ID.
        /// </summary>
        public const int FIGHT_TRUMP_MAX = 4;

        /// <summary>
        /// Set by show before OpenView, so Init sends it in the 38_14 request and initLanguage
        /// picks the button text from it; DataUpdated also uses it as the key for getChoiceData and
        /// as the code it waits for.
        /// </summary>
        public TrumpChoiceType type = TrumpChoiceType.None;

        private TrumpSuitTips suitTips;
        private TrumpTotalAttrTips totalAttrTips;
        public Button CloseButton;
        /// <summary>
        /// current is the toggle whose panel is shown; while it is null, updateToggle matches
        /// neither toggle and does nothing.
        /// </summary>
        private UIToggle current, all, cz;
        private UIGrid gridLingbao;
        private UIGrid gridFabao;
        private UIGrid gridFabaoRent;
        private UILabel txtFightVaule;
        private Button btnPrevView;
        public Button btnFight;
        /// <summary>
        /// 引导用的法宝按钮
        /// </summary>
        public Button btnGuideFabao;

        /// <summary>
        /// Item pools: each list starts with the template child found in Init, SetTrumpInfo clones
        /// index 0 when a list runs short, and clearTrumps only hides objects; each object's name
        /// holds the trump's unique id, which the click handlers parse back with uint.Parse.
        /// </summary>
        List<GameObject> LingbaoObjs, FabaoObjs, FabaoRentObjs;
        GameObject LingbaoPanel, FabaoPanel, FabaoRentPanel;
        GameObject modelContianer;
        SpinWithMouse modelSpin;
        GameObject noneRentTrumpObj, noneTrumpObj;
        /// <summary>
        /// Slot objects named 1 to 4; onFightTrumpClick subtracts 1 from the name to index
        /// fightIdList.
        /// </summary>
        List<GameObject> FightTrumpObjs;
        GameObject fightLingbaoObj;
        /// <summary>
        /// Suit slots named 1 to 3; the press and click handlers subtract 1 from the name to index
        /// suits.
        /// </summary>
        List<GameObject> TrumpSuitObjs;
        /// <summary>
        /// IDs whose petHpInfo value was zero or below in the last OnAdvance update; such control
        /// trumps can't be picked and setActiveListId skips them.
        /// </summary>
        List<uint> deadIdList = new List<uint>();

        /// <summary>
        /// Holds unique ids, not trumpId values; hasSameTrumpFight compares the trumpId behind each
        /// entry.
        /// </summary>
        List<uint> fightIdList;          //上阵法宝
        /// <summary>
        /// 0 means no control trump is chosen; at most one is held at a time.
        /// </summary>
        uint fightPetId;                 //上阵宠物
        List<SysTrumpSuit> suits;        //当前招募使用的法宝套装列表

        UIAtlas propAtlas, skillAtlas;

        public CallBack callBack = null;
        PetDisplay petDisplay = null;    //宠物模型显示
        TrumpVo trumpModelVo = null;     //当前显示的法宝模型，用于检查是否需要更新
        /// <summary>
        /// Reset to 0 whenever the display is disposed, so picking the same trump again reloads its
        /// model.
        /// </summary>
        uint curTrumpId = 0;             //当前显示的法宝ID,用于检查是否需要更新

        GameObject activeName;           //阵灵名字

        /// <summary>
        /// Recomputed from zero on every updateFightTrumps call.
        /// </summary>
        uint trumpTotalfight = 0;        //战力

        //重写打开的界面路径
        public override string url { get { return "UI/Trump/TrumpChoice.assetbundle"; } }

        public override ViewLayer layerType { get { return ViewLayer.MiddleLayer; } }

        public override ViewType viewType { get { return ViewType.CityView; } }

        public override bool isDestroy { get { return true; } }

        public override Boolean IsFullUI { get { return true; } }

        public override bool waiting { get { return true; } }

        //编写子类自己的逻辑代码，UI初始化操作
        protected override void Init()
        {
            // The lists must exist before the lookups below add their template objects.
            LingbaoObjs = new List<GameObject>();
            FabaoObjs = new List<GameObject>();
            FabaoRentObjs = new List<GameObject>();
            FightTrumpObjs = new List<GameObject>();
            TrumpSuitObjs = new List<GameObject>();
            fightIdList = new List<uint>();
            suits = new List<SysTrumpSuit>();

            suitTips = new TrumpSuitTips(NGUITools.FindChild(gameObject, "tipsTaozhuang"));
            totalAttrTips = new TrumpTotalAttrTips(NGUITools.FindChild(gameObject, "tipsYulan"));
            suitTips.SetAcitve(false);
            totalAttrTips.SetAcitve(false);
            // TrumpSuitView is given this view's suitView child as its root and starts hidden.
            Singleton<TrumpSuitView>.Instance.gameObject = FindChild("suitView");
            Singleton<TrumpSuitView>.Instance.gameObject.SetActive(false);

            all = FindInChild<UIToggle>("function/btn_menu_1");
            cz = FindInChild<UIToggle>("function/btn_menu_2");
            // Both toggles share one handler, which tells them apart through UIToggle.current.
            all.onStateChange = OnToggleChange;
            cz.onStateChange = OnToggleChange;

            CloseButton = FindInChild<Button>("xianchong/btn_close");
            CloseButton.onClick = OnCloseClick;

            LingbaoPanel = NGUITools.FindChild(gameObject, "xianchong/xinxi/lingbao");
            gridLingbao = NGUITools.FindInChild<UIGrid>(gameObject, "xianchong/xinxi/lingbao/ScrolView/grid");
            LingbaoObjs.Add(NGUITools.FindChild(gameObject, "xianchong/xinxi/lingbao/ScrolView/grid/item"));
            // After each Reposition the scroll view is reset, so a rebuilt list starts at its
            // first item.
            gridLingbao.onReposition += FindInChild<UIScrollView>("xianchong/xinxi/lingbao/ScrolView").ResetPosition;
            modelSpin = NGUITools.FindInChild<SpinWithMouse>(gameObject, "xianchong/xinxi/lingbao_info/juesebg");
            modelContianer = NGUITools.FindChild(gameObject, "xianchong/xinxi/lingbao_info/modelContianer");

            FabaoPanel = NGUITools.FindChild(gameObject, "xianchong/xinxi/fabao");
            gridFabao = NGUITools.FindInChild<UIGrid>(gameObject, "xianchong/xinxi/fabao/ScrolView/grid");
            FabaoObjs.Add(NGUITools.FindChild(gameObject, "xianchong/xinxi/fabao/ScrolView/grid/item"));
            gridFabao.onReposition += FindInChild<UIScrollView>("xianchong/xinxi/fabao/ScrolView").ResetPosition;

            FabaoRentPanel = NGUITools.FindChild(gameObject, "xianchong/xinxi/fabaorent");
            gridFabaoRent = NGUITools.FindInChild<UIGrid>(gameObject, "xianchong/xinxi/fabaorent/ScrolView/grid");
            FabaoRentObjs.Add(NGUITools.FindChild(gameObject, "xianchong/xinxi/fabaorent/ScrolView/grid/item"));
            gridFabaoRent.onReposition += FindInChild<UIScrollView>("xianchong/xinxi/fabaorent/ScrolView").ResetPosition;

            txtFightVaule = NGUITools.FindInChild<UILabel>(gameObject, "xianchong/yulan/zhanli");

            LingbaoPanel.SetActive(true);
            FabaoPanel.SetActive(true);
            // The rent panel starts hidden; only the cz toggle shows it.
            FabaoRentPanel.SetActive(false);
            noneRentTrumpObj = NGUITools.FindChild(gameObject, "xianchong/xinxi/fabaorent/none");
            noneRentTrumpObj.SetActive(false);
            noneTrumpObj = NGUITools.FindChild(gameObject, "xianchong/xinxi/fabao/none");
            noneTrumpObj.SetActive(false);

            FightTrumpObjs.Add(NGUITools.FindChild(gameObject, "xianchong/yulan/1"));
            FightTrumpObjs.Add(NGUITools.FindChild(gameObject, "xianchong/yulan/2"));
            FightTrumpObjs.Add(NGUITools.FindChild(gameObject, "xianchong/yulan/3"));
            FightTrumpObjs.Add(NGUITools.FindChild(gameObject, "xianchong/yulan/4"));
            activeName = NGUITools.FindChild(gameObject, "xianchong/xinxi/lingbao_info/name");
            activeName.SetActive(false);
            // Every slot shares one click handler, which reads the slot's name to find its index.
            for (int i = 0; i < FightTrumpObjs.Count; i++) {
                FightTrumpObjs[i].GetComponent<Button>().onClick = onFightTrumpClick;
            }
            TrumpSuitObjs.Add(NGUITools.FindChild(gameObject, "xianchong/xinxi/taozhuang/1"));
            TrumpSuitObjs.Add(NGUITools.FindChild(gameObject, "xianchong/xinxi/taozhuang/2"));
            TrumpSuitObjs.Add(NGUITools.FindChild(gameObject, "xianchong/xinxi/taozhuang/3"));
            for (int i = 0; i < TrumpSuitObjs.Count; i++) {
                Button btn_suit = TrumpSuitObjs[i].GetComponent<Button>();
                // Holding a suit slot shows its tips; clicking it may open TrumpSuitView.
                btn_suit.onPress = onSuitPress;
                btn_suit.onClick = onSuitClick;
            }

            btnPrevView = NGUITools.FindInChild<Button>(gameObject, "xianchong/yulan/btn_yulan");
            btnPrevView.onClick = onTotalAttrClick;
            // Hidden until something is chosen; updateFightTrumps toggles it.
            btnPrevView.SetActive(false);
            btnFight = NGUITools.FindInChild<Button>(gameObject, "xianchong/xinxi/btn_fight");
            btnFight.onClick = onStartClick;

            // Clearing curTrumpId and petDisplay makes the first ShowModelInfo call load a model.
            curTrumpId = 0;
            petDisplay = null;
            // The reply reaches this view through DataUpdated, which fills the lineup.
            Singleton<TrumpChoiceControl>.Instance.SendRequest38_14((byte)type);
			initLanguage();
        }

        /// <summary>
        /// Does nothing when trumpId is already shown; otherwise disposes the old display and
        /// creates one from trumpModelVo, which ShowModelInfo sets just before calling. Placement
        /// waits for the load callback.
        /// </summary>
        private void loadTrumpModel(uint trumpId) {
            if (curTrumpId == trumpId) {
                return;
            }
            curTrumpId = trumpId;
            if (petDisplay != null) {
                petDisplay.Dispose();
                petDisplay = null;
            }
            // Subscribed before CreatePet so the handler is in place when the load completes.
            trumpModelVo.ModelLoadCallBack += onTrumpModelLoadBack;
            petDisplay = PetDisplay.CreatePet(trumpModelVo);
        }

        private void onTrumpModelLoadBack(BaseDisplay go) {
            // Unsubscribed first, so a later display built from the same vo doesn't call this
            // handler twice.
            go.GetVo().ModelLoadCallBack -= onTrumpModelLoadBack;
            // A model that finishes loading after the view has closed is disposed instead of being
            // placed. One that is no longer the current display (already disposed, or another
            // display of the shared pet) is left alone.
            if (!IsOpened) {
                go.Dispose();
                return;
            }
            if (go != petDisplay) {
                return;
            }
            setModel();
        }

        private void setModel() {
            // SpinWithMouse turns the model's first child at speed 3 as the player drags.
            modelSpin.target = petDisplay.GoBase.transform.GetChild(0);
            modelSpin.speed = 3f;
            float temp = TrumpView.ModelDisplayScale(((TrumpVo)petDisplay.GetVo()).trumpId);
            petDisplay.GoBase.transform.parent = modelContianer.transform;
            petDisplay.GoBase.transform.localPosition = Vector3.zero;
            petDisplay.GoBase.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
            // Scale is model_radio times ModelDisplayScale on each axis; for example a radio of
            // 1.5 and a scale of 2 give 3.
            petDisplay.GoBase.transform.localScale = new Vector3(trumpModelVo.SysTrump.model_radio * temp, trumpModelVo.SysTrump.model_radio * temp, trumpModelVo.SysTrump.model_radio * temp);
            NGUITools.SetLayer(petDisplay.GoBase, LayerMask.NameToLayer("Mode"));
            // Moved to the Mode layer and its collider turned off, so the model doesn't take
            // clicks meant for the UI.
            petDisplay.BoxCollider.enabled = false;
        }

		//初始化本地化文件
		private void initLanguage() {
			// Arena defence, PVP duel and team copy show the OK word on the fight button; every
			// other mode shows the fight word.
			if (type == TrumpChoiceType.OnArenaDef || type == TrumpChoiceType.OnPvpDuel||type == TrumpChoiceType.OnTeamCopy)
			{
				btnFight.label.text = LanguageManager.GetWord("ConfirmView.Ok");
			}
			else
			{
				btnFight.label.text = LanguageManager.GetWord("TrumpChoiceView.Fight");
			}
		}

        /// <summary>
        /// Entry point: the callback and mode must be stored before OpenView, because Init and
        /// HandleAfterOpenView read type.
        /// </summary>
        public void show(TrumpChoiceType type, CallBack callback) {
            callBack = callback;
            this.type = type;
            OpenView();
        }

        /// <summary>
        /// Only a toggle turning on acts; choosing cz also sends 38_15, and a later DataUpdated
        /// with code 100 while cz is current rebuilds the rent panel.
        /// </summary>
        private void OnToggleChange(bool state) {
            if (state) {
                updateToggle(UIToggle.current, false);
                if (cz == UIToggle.current) {
                    Singleton<TrumpChoiceControl>.Instance.SendRequest38_15();
                }
            }
        }

        /// <summary>
        /// Without force, nothing happens when t is already current. all shows both owned panels
        /// and rebuilds them; cz shows only the rent panel and rebuilds it with petType 2.
        /// </summary>
        private void updateToggle(UIToggle t, bool force = false) {
            if (t == all)
            {
                if (force || current != all)
                {
                    current = all;
                    LingbaoPanel.SetActive(true);
                    FabaoPanel.SetActive(true);
                    FabaoRentPanel.SetActive(false);

                    SetTrumpsInfo();
                    return;
                }
            }
            if (t == cz)
            {
                if (force || current != cz)
                {
                    current = cz;
                    LingbaoPanel.SetActive(false);
                    FabaoPanel.SetActive(false);
                    FabaoRentPanel.SetActive(true);

                    SetTrumpsInfo(2);
                }
            }
        }

        //更新法宝和阵灵列表
        private void SetTrumpsInfo(int petType = 0) {
            if (Singleton<GuideModel>.Instance.IsShowGuide) {
                Singleton<GuideView>.Instance.CloseView();
            }
            clearTrumps();
            int FabaoObjnum = 0;
            if (petType == 2)
            {
                // When a rented trump is already in the lineup, every rent item is shown grey,
                // matching OnMyTrumpClick's refusal of a second trump the player doesn't own.
                bool isHadRentTrump = hadRentTrump();
                for (int i = 0; i < Singleton<TrumpChoiceMode>.Instance.rentList.Count; i++)
                {
                    SysTrumpVo vo = BaseDataMgr.instance.GetDataById<SysTrumpVo>(Singleton<TrumpChoiceMode>.Instance.rentList[i].trumpId);
                    SetTrumpInfo(FabaoRentObjs, gridFabaoRent, Singleton<TrumpChoiceMode>.Instance.rentList[i], FabaoObjnum, vo.title, true);
                    if (isHadRentTrump)
                    {
                        setIconGray(FabaoRentObjs[FabaoObjnum], true);
                    }
                    FabaoObjnum++;
                }
                noneRentTrumpObj.SetActive(FabaoObjnum <= 0);
                gridFabaoRent.Reposition();
                return;
            }
            int fabaoNum = 0;
            int lingbaoNum = 0;
            foreach (TrumpVo trump in Singleton<TrumpMode>.Instance.AllTrumps)
            {
                // The control flag decides whether a trump goes to the control grid or the other
                // grid.
                if (trump.SysTrump.control)
                {
                    SetTrumpInfo(LingbaoObjs, gridLingbao, trump.pTrump, lingbaoNum, trump.SysTrump.title, true);
                    lingbaoNum++;
                }
                else
                {
                    // Trumps for which TianGongMode.checkHaveTrump is true are left out of the
                    // grid; setActiveListId drops them from the lineup too.
                    if(!Singleton<com.game.module.tiangong.TianGongMode>.Instance.checkHaveTrump(trump.trumpId))
                    {
                        SetTrumpInfo(FabaoObjs, gridFabao, trump.pTrump, fabaoNum, trump.SysTrump.title, true);
                        fabaoNum++;
                    }
                }
            }
            // Only the non-control grid and the rent grid have an empty marker.
            noneTrumpObj.SetActive(fabaoNum <= 0);
            gridLingbao.Reposition();
            gridFabao.Reposition();
        }
        /// <summary>
        /// 引导代码
        /// </summary>
        private void CheckShowGuide()
        {
            // The guide starts only when no guide is showing, no scene change is underway, and the
            // view is active; SetGuideFabao picks its target button first.
            if (Singleton<GuideModel>.Instance.IsShowGuide || Singleton<com.game.module.map.MapMode>.Instance.IsChangingScene)
                return;
            SetGuideFabao();
            if (Singleton<GuideModel>.Instance.IsShowGuide == false && gameObject.activeInHierarchy)
            {
                com.game.module.Guide.GuideLogic.GuideManager.Instance.CurrentGuideType = GuideType.guide27_fabaofirst;
                com.game.module.Guide.GuideLogic.GuideBase logic = com.game.module.Guide.GuideLogic.GuideManager.Instance.GetGuideLogic(GuideType.guide27_fabaofirst);
                logic.BeginGuide();
            }
        }

        /// <summary>
        /// Picks the guide target: an unselected control item while no control item is selected,
        /// otherwise the last active unselected item of the other pool. It stays null when five or
        /// more items are selected.
        /// </summary>
        private void SetGuideFabao()
        {
            btnGuideFabao = null;
            bool isFind = false;
            int FightCount = 0;
            Button lingbaoButton = null;
            Button fabaoButton = null;

            for (int i = 0; i < LingbaoObjs.Count; i++)
            {
                if (LingbaoObjs[i] != null && LingbaoObjs[i].activeInHierarchy)
                {
                    // The object's name is the unique id written by SetTrumpInfo.
                    uint id = uint.Parse(LingbaoObjs[i].name);
                    SysTrumpVo trumpVo = Singleton<TrumpChoiceMode>.Instance.getTrumpVoById(id, type).SysTrump;
                    if (NGUITools.FindChild(LingbaoObjs[i], "select").activeInHierarchy)
                    {
                        FightCount++;
                        isFind = true;
                    }
                    else
                    {
                        lingbaoButton = LingbaoObjs[i].GetComponent<Button>();
                    }
                }
            }

            // The second pool is scanned only while it has fewer than 10 objects; otherwise its
            // selections aren't counted and fabaoButton stays null.
            if(FabaoObjs.Count < 10)
            {
                for (int j = 0; j < FabaoObjs.Count; j++)
                {
                    if (FabaoObjs[j] != null && FabaoObjs[j].activeInHierarchy)
                    {
                        uint id = uint.Parse(FabaoObjs[j].name);
                        SysTrumpVo trumpVo = Singleton<TrumpChoiceMode>.Instance.getTrumpVoById(id, type).SysTrump;
                        if (NGUITools.FindChild(FabaoObjs[j], "select").activeInHierarchy)
                        {
                            FightCount++;
                        }
                        else
                        {
                            fabaoButton = FabaoObjs[j].GetComponent<Button>();
                        }
                    }
                }
            }
            if (FightCount < 5)
            {
                if (!isFind && lingbaoButton != null)
                {
                    btnGuideFabao = lingbaoButton;
                }
                else
                {
                    btnGuideFabao = fabaoButton;
                }
            }
        }


        /// <summary>
        /// Fills pool slot num, so num must not exceed Count; callers count up from 0. It sets the
        /// name to the unique id, then the icon, stars, level, title sprite, tip handlers, selected
        /// state, dead marker and HP bar.
        /// </summary>
        private void SetTrumpInfo(List<GameObject> TrumpObjs, UIGrid grid, PTrump trump, int num, int title, bool own) {
            SysTrumpVo trumpVo = BaseDataMgr.instance.GetDataById<SysTrumpVo>(trump.trumpId);
            if (TrumpObjs.Count > num) {
                TrumpObjs[num].SetActive(true);
            } else {
                // Here num equals Count, so the clone of the template lands at index num.
                TrumpObjs.Add(NGUITools.AddChild(grid.gameObject, TrumpObjs[0]));
            }
            TrumpObjs[num].name = trump.id.ToString();
            TrumpObjs[num].GetComponent<Button>().onClick = OnMyTrumpClick;
            Singleton<ItemManager>.Instance.InitItemByUId(TrumpObjs[num], trump.id, ItemType.Trump);
            setStars(TrumpObjs[num], trump.star);
            NGUITools.FindInChild<UILabel>(TrumpObjs[num], "lv/lv").text = "Lv." + trump.level;
            NGUITools.FindInChild<UISprite>(TrumpObjs[num], "five").spriteName = UIUtils.GetFiveImageName(title);

			// Pooled objects keep state from earlier fills, so the dead label is hidden before it
			// may be shown again.
			NGUITools.SetActive(NGUITools.FindInChild<UILabel>(TrumpObjs[num], "dead"), false);

			// AddMissingComponent reuses an existing button, so reassigning the handlers replaces
			// rather than stacks them.
			SimpleRepeatButton relateButton =TrumpObjs[num].AddMissingComponent<SimpleRepeatButton>();
			relateButton.onRelease = OnTrumpRelease;
			relateButton.onRepeatPress = OnTrumpRepeatePress;
			relateButton.SetData(trump);

	
            // An item counts as selected if its id is in fightIdList or is fightPetId.
            bool boo = false;
            for (int i = 0; i < fightIdList.Count; i++) {
                if (fightIdList[i] == trump.id) {
                    boo = true;
                    break;
                }
            }
            if (!boo && fightPetId == trump.id) {
                boo = true;
            }
            setTrumpSelected(TrumpObjs[num], boo);

			// This runs after setTrumpSelected, which may have cleared the grey, so a dead item in
			// OnAdvance stays grey.
			if (type == TrumpChoiceType.OnAdvance && deadIdList.Contains(trump.id)) {
                setIconGray(TrumpObjs[num], true);
				NGUITools.SetActive(NGUITools.FindInChild<UILabel>(TrumpObjs[num], "dead"), true);  
			}
            
            // The bar shows only for control trumps; outside OnAdvance it is full. getPetHp is
            // divided by 10000, so 1500 gives 0.15, at most 0.2, and the hp1 sprite, while 5000
            // gives 0.5 and hp3.
            UISlider sliderHP = NGUITools.FindInChild<UISlider>(TrumpObjs[num], "sld_hp");
            if (sliderHP != null && trumpVo.control) {
                sliderHP.SetActive(true);
                float sldValue = 1f;
                if(type == TrumpChoiceType.OnAdvance)
                    sldValue = (float)Singleton<TrumpChoiceMode>.Instance.getPetHp(TrumpChoiceType.OnAdvance, trump.id) / 10000f;
                sliderHP.value = sldValue;
                NGUITools.FindInChild<UISprite>(sliderHP.gameObject, "gundongtiao").spriteName = sldValue <= 0.2f ? "hp1" : "hp3";
            } else if (sliderHP != null) {
                sliderHP.SetActive(false);
            }
        }

        /// <summary>
        /// Toggles one item in or out of the lineup. A chosen control trump is cleared, a listed id
        /// is removed, and otherwise adding is refused, with an error message for each of the last
        /// three, when the list is full for a non-control trump, when a rented trump is already in
        /// and this one isn't owned, when another entry shares its trumpId, or when it is a dead
        /// control trump in OnAdvance.
        /// </summary>
        private void OnMyTrumpClick(GameObject obj) {
            int i = 0;
            uint id = uint.Parse(obj.name);
            // Clearing the control trump leaves fightIdList alone, so the rent grey isn't
            // recomputed here.
            if (fightPetId == id) {
                fightPetId = 0;
                setTrumpSelected(obj, false);
                updateFightTrumps();
                return;
            }
            //阵型点法宝 已经上阵的取消
            for (i = 0; i < fightIdList.Count; i++) {
                if (fightIdList[i] == id) {
                    fightIdList.RemoveAt(i);
                    setTrumpSelected(obj, false);
                    updateRentTrumpsGray();
                    updateFightTrumps();
                    return;
                }
            }
            //不是阵灵的话，判断是否可以添加
            if (!Singleton<TrumpChoiceMode>.Instance.getTrumpVoById(id, type).SysTrump.control && fightIdList.Count >= TrumpChoiceView.FIGHT_TRUMP_MAX) {
                return;
            }
            // A null from GetTrumpById means the id isn't among the player's own trumps.
            if (hadRentTrump() && Singleton<TrumpMode>.Instance.GetTrumpById(id) == null) {
                MessageManager.ShowError(LanguageManager.GetWord("TrumpChoiceView_200"));
                return;
            }
            // Passing false converts the unique id to its trumpId, so two entries with different
            // unique ids but the same trumpId can't both be listed.
            if (hasSameTrumpFight(id, false)) {
                MessageManager.ShowError(LanguageManager.GetWord("TrumpChoiceView_300"));
                return;
            }
            if (type == TrumpChoiceType.OnAdvance && Singleton<TrumpChoiceMode>.Instance.getTrumpVoById(id, type).SysTrump.control && deadIdList.Contains(id)) {
                MessageManager.ShowError(LanguageManager.GetWord("TrumpChoiceView_400"));
                return;
            }
            if (Singleton<TrumpChoiceMode>.Instance.getTrumpVoById(id, type).SysTrump.control) {
                fightPetId = id;
                // Every control item is cleared so only the new choice shows selected; the clicked
                // object is selected again just below.
                for (i = 0; i < LingbaoObjs.Count; i++) {
                    setTrumpSelected(LingbaoObjs[i], false);
                }
            } else {
                fightIdList.Add(id);
            }
            setTrumpSelected(obj, true);
            updateRentTrumpsGray();
            updateFightTrumps();
            // The guide target is recomputed because the selection changed.
            SetGuideFabao();
        }

        /// <summary>
        /// Greys or ungreys every rent item together, depending on whether a rented trump is
        /// listed.
        /// </summary>
        private void updateRentTrumpsGray() {
            bool boo = hadRentTrump();
            foreach (GameObject trump in FabaoRentObjs) {
                setIconGray(trump, boo);
            }
        }

        /// <summary>
        /// Slot i shows fightIdList[i] or an empty icon. The total adds each listed trump's fight
        /// and the control trump's; for example slots at 1200 and 800 plus a control trump at 3000
        /// show 5000. The preview button shows when anything is chosen.
        /// </summary>
        private void updateFightTrumps() {
            bool isFirst = false;
            trumpTotalfight = 0;
            for (int i = 0; i < FightTrumpObjs.Count; i++) {
                NGUITools.FindChild(FightTrumpObjs[i], "stars").SetActive(fightIdList.Count > i);
                NGUITools.FindChild(FightTrumpObjs[i], "lv").SetActive(fightIdList.Count > i);
                NGUITools.FindChild(FightTrumpObjs[i], "five").SetActive(fightIdList.Count > i);
                if ((fightIdList.Count) > i) {
                    TrumpVo vo = Singleton<TrumpChoiceMode>.Instance.getTrumpVoById(fightIdList[i], type);
                    uint trumpId = vo.trumpId;
                    trumpTotalfight += vo.fight;
                    // The slot icon is looked up by the vo's Id narrowed through long2int.
                    Singleton<ItemManager>.Instance.InitItemByUId(FightTrumpObjs[i], TrumpVo.long2int(vo.Id), ItemType.Trump);
                    setStars(FightTrumpObjs[i], vo.pTrump.star);
                    NGUITools.FindInChild<UILabel>(FightTrumpObjs[i], "lv/lv").text = "Lv." + vo.pTrump.level;
                    NGUITools.FindInChild<UISprite>(FightTrumpObjs[i], "five").spriteName = UIUtils.GetFiveImageName(vo.SysTrump.title);

					SimpleRepeatButton relateButton = FightTrumpObjs[i].AddMissingComponent<SimpleRepeatButton>();
					relateButton.onRelease = OnTrumpRelease;
					relateButton.onRepeatPress = OnTrumpRepeatePress;
					relateButton.SetData(vo);

                } else {
                    Singleton<ItemManager>.Instance.InitItem(FightTrumpObjs[i], 
                                                             Singleton<ItemManager>.Instance.EMPTY_ICON, 
                                                             ItemType.Trump);

					// An empty slot loses its tip button, so pressing it opens no tips.
					FightTrumpObjs[i].RemoveComponent<SimpleRepeatButton>();
                }
            }
            if(fightPetId > 0) {
                TrumpVo vo = Singleton<TrumpChoiceMode>.Instance.getTrumpVoById(fightPetId, TrumpChoiceType.None);
                trumpTotalfight += vo.fight;
            }
            txtFightVaule.text = trumpTotalfight.ToString();

            btnPrevView.SetActive(fightPetId > 0 || fightIdList.Count > 0);
            ShowModelInfo();
            updateSuits();
        }

		/// <summary>
		/// A held press opens the tips for the data bound by SetData; release closes them.
		/// </summary>
		private void OnTrumpRepeatePress(GameObject go, object data) {
			Singleton<Com.Game.Module.Tips.TipsManager>.Instance.openTrumpTips(data, go.GetComponent<Button>(), Com.Game.Module.Tips.PopupRule.A_AutoRule);
		}

		private void OnTrumpRelease(GameObject go, object data) {
			Singleton<Assets.Scripts.com.game.module.Tips.TrumpTipsView>.Instance.CloseView();

		}

        /// <summary>
        /// With a control trump chosen, fills the name panel from TrumpMode and sets trumpModelVo
        /// before loadTrumpModel needs it. With none, it disposes the model and resets curTrumpId
        /// so the next pick reloads.
        /// </summary>
        private void ShowModelInfo() {
            if (fightPetId > 0) {
                trumpModelVo = Singleton<TrumpMode>.Instance.GetTrumpById(fightPetId);
                activeName.SetActive(true);
                NGUITools.FindInChild<UILabel>(activeName, "name").text = trumpModelVo.SysTrump.name;
                NGUITools.FindInChild<UISprite>(activeName, "five").spriteName = UIUtils.GetFiveImageName(trumpModelVo.SysTrump.title);
                NGUITools.FindInChild<UILabel>(activeName, "desc").text = trumpModelVo.SysTrump.type_desc;
                setStars(activeName, trumpModelVo.pTrump.star);
                loadTrumpModel(fightPetId);
            } else {
                activeName.SetActive(false);
                if (petDisplay != null) {
                    petDisplay.Dispose();
                    petDisplay = null;
                    curTrumpId = 0;
                }
            }
        }

        private void updateSuits() {
            // The active suits come from the combined ID list, control trump first.
            suits = Singleton<TrumpChoiceMode>.Instance.getActiveSuits(getTrumpAndPetIdList(), false);
            UISprite iconTaotao;
            UILabel labelTaotao;
            for (int i = 0; i < TrumpSuitObjs.Count; i++) {
                iconTaotao = NGUITools.FindInChild<UISprite>(TrumpSuitObjs[i], "icon");
                labelTaotao = NGUITools.FindInChild<UILabel>(TrumpSuitObjs[i], "label");
                // The first suits.Count slots show the suit icon from the CommonIcon atlas; the
                // rest clear their sprite and show their label.
                if (suits.Count > i) {
                    iconTaotao.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
                    iconTaotao.spriteName = suits[i].icon.ToString();
                    NGUITools.SetActive(labelTaotao, false);
                } else {
                    iconTaotao.atlas = Singleton<AtlasManager>.Instance.GetAtlas("common");
                    iconTaotao.spriteName = null;
                    NGUITools.SetActive(labelTaotao, true);
                }
            }
        }

        private void onFightTrumpClick(GameObject go) {
            // Slot names run from 1, so slot 3 maps to index 2; removing it shifts later entries
            // left, and updateFightTrumps redraws them one slot earlier.
            int index = int.Parse(go.name) - 1;
            if (index < fightIdList.Count) {
                ShowSelectIcon(FabaoPanel, FabaoObjs, fightIdList[index], false);
                ShowSelectIcon(FabaoRentPanel, FabaoRentObjs, fightIdList[index], false);
                fightIdList.RemoveAt(index);
                updateFightTrumps();
                updateRentTrumpsGray();
                updateSuits();
            }
        }

        /// <summary>
        /// Clears or sets the selected look on items whose name equals id, and only while the panel
        /// is active.
        /// </summary>
        private void ShowSelectIcon(GameObject panelObj, List<GameObject> trumpObj, uint id, bool value)
        {
            if (!panelObj.active)
            {
                return;
            }
            for (int i = 0; i < trumpObj.Count; i++)
            {
                if (trumpObj[i].name == id.ToString())
                {
                    setTrumpSelected(trumpObj[i], value);
                }
            }
        }
        /// <summary>
        /// Clears the control trump and ungreys every control item, then redraws the slots and
        /// suits.
        /// </summary>
        private void onFightLingbaoClick(GameObject go) {
            ShowSelectIcon(LingbaoPanel, LingbaoObjs, fightPetId, false);
            fightPetId = 0;
            for (int i = 0; i < LingbaoObjs.Count; i++) {
                setIconGray(LingbaoObjs[i], false);
            }
            updateFightTrumps();
            updateSuits();
        }

        /// <summary>
        /// Pressing shows tips for an existing suit, placed 75 units above the slot's y; releasing
        /// hides them.
        /// </summary>
        private void onSuitPress(GameObject go, bool boo) {
            if (boo) {
                int index = int.Parse(go.name) - 1;
                if (index < suits.Count) {
                    suitTips.show(suits[index]);
                    suitTips.gameObect.transform.localPosition = new Vector2(suitTips.gameObect.transform.localPosition.x, go.transform.localPosition.y + 75);
                }
            } else {
                suitTips.hide();
            }
        }

        /// <summary>
        /// Opens TrumpSuitView only for a slot index past the active suits, passing the current
        /// list.
        /// </summary>
        private void onSuitClick(GameObject go) {
            int index = int.Parse(go.name) - 1;
            if (index >= suits.Count) {
                Singleton<TrumpSuitView>.Instance.OpenView(suits);
            }
        }

        private void onTotalAttrClick(GameObject go) {
            // Nothing opens while the lineup is empty.
            if (fightIdList.Count <= 0 && fightPetId == 0) {
                return;
            }
            totalAttrTips.show(getTrumpAndPetIdList());
        }

        /// <summary>
        /// 开始战斗 检查是否有空闲位置法宝 如果有 不包括阵灵 提示自动选择
        /// </summary>
        private void onStartClick(GameObject go) {
            // A lineup with trumps but no control trump is refused with a message.
            if (fightIdList.Count > 0 && fightPetId == 0) {
                MessageManager.Show(LanguageManager.GetWord("TrumpChoiceView_500"));
                return;
            }
            // In OnCopy, when fewer than FIGHT_TRUMP_MAX trumps are listed and fewer than
            // GetPasvTrumpCount, a confirm appears: OK runs AutoSelectIdleFabao and cancel runs
            // ConfirmStart. For example 2 listed and 5 counted prompts; 4 listed does not.
            if (type == TrumpChoiceType.OnCopy && fightPetId > 0) {
                int tempPasv = Singleton<TrumpMode>.Instance.GetPasvTrumpCount();
                if (fightIdList.Count != FIGHT_TRUMP_MAX && fightIdList.Count < tempPasv) {
                    ConfirmMgr.Instance.ShowCommonAlert(LanguageManager.GetWord("TrumpChoiceView_600"),
                                                      "OK_CANCEL", AutoSelectIdleFabao,
                                                      LanguageManager.GetWord("ConfirmView.Ok"),
                                                      ConfirmStart, LanguageManager.GetWord("ConfirmView.Cancel"));
                    return;
                }
            }
            ConfirmStart();
        }

        /// <summary>
        /// Sends each unlisted item through OnMyTrumpClick, so every check there applies and
        /// additions stop once the cap is reached.
        /// </summary>
        private void AutoSelectIdleFabao() {
            for (int i = 0; i < FabaoObjs.Count; i++) {
                uint id = uint.Parse(FabaoObjs[i].name);
                if (!fightIdList.Contains(id)) {
                    OnMyTrumpClick(FabaoObjs[i]);
                }
            }
        }

        /// <summary>
        /// The list is saved before any request is sent. Three modes send their request and close
        /// the view; others leave it open. The callback, when set, plays a UI sound first and is
        /// followed by closing the guide view.
        /// </summary>
        private void ConfirmStart() {
            Singleton<TrumpChoiceMode>.Instance.saveChoiceTrumpList(getTrumpAndPetIdList(), type);
            if (type == TrumpChoiceType.OnArenaDef) {
                Singleton<TrumpChoiceControl>.Instance.SendRequest38_16();
                CloseView();
            } else if (type == TrumpChoiceType.OnPvpDuel) {
				Singleton<TrumpChoiceControl>.Instance.SendRequest36_3();
                CloseView();
            } else if (type == TrumpChoiceType.OnTeamCopy) {
                Singleton<TrumpChoiceControl>.Instance.SendRequest38_20(TrumpChoiceType.OnTeamCopy);
                CloseView();
            }
            if (callBack != null) {
                SoundMgr.Instance.PlayUIAudio("3011");
                callBack();
                Singleton<GuideView>.Instance.CloseView();
            }
        }

        /// <summary>
        /// Selected items are also shown grey.
        /// </summary>
        private void setTrumpSelected(GameObject go, bool boo) {
            NGUITools.FindChild(go, "select").SetActive(boo);
            setIconGray(go, boo);
        }

        private void setIconGray(GameObject go, bool boo) {
            NGUITools.SetSpriteGray(NGUITools.FindInChild<UISprite>(go, "icon"), boo);
        }

        /// <summary>
        /// Hides pool objects instead of destroying them, so SetTrumpInfo can reuse them.
        /// </summary>
        private void clearTrumps() {
            for (int i = 0; i < LingbaoObjs.Count; i++) {
                LingbaoObjs[i].SetActive(false);
            }
            for (int i = 0; i < FabaoObjs.Count; i++) {
                FabaoObjs[i].SetActive(false);
            }
            for (int i = 0; i < FabaoRentObjs.Count; i++)
            {
                FabaoRentObjs[i].SetActive(false);
            }
        }

        private void OnCloseClick(GameObject obj) {
            CloseView();
        }

        protected override void HandleAfterOpenView()
        {
            // The cz toggle is hidden when guildId is 0 or the mode is exploration, PVP duel, team
            // copy, arena defence or arena.
            if (MeVo.instance.guildId == 0 || type == TrumpChoiceType.OnExploration || type == TrumpChoiceType.OnPvpDuel||type == TrumpChoiceType.OnTeamCopy||type == TrumpChoiceType.OnArenaDef||type == TrumpChoiceType.OnArena)
            {
                cz.SetActive(false);
            }
            else 
            {
                cz.SetActive(true);
            }
            // Draws the slots from the current lineup before the server's data arrives.
            updateFightTrumps();
        }

        protected override void HandleBeforeCloseView() {
            // The suit view is closed along with this view.
            Singleton<TrumpSuitView>.Instance.CloseView();
        }

        public override void RegisterUpdateHandler()
        {
            // Paired with CancelUpdateHandler, so DataUpdated only runs while the handler is
            // registered.
            Singleton<TrumpChoiceMode>.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<TrumpChoiceMode>.Instance.dataUpdated -= DataUpdated;
        }

        public override void DataUpdated(object sender, int code)
        {
            // Only updates from TrumpChoiceMode are handled.
            if (sender == (object)Singleton<TrumpChoiceMode>.Instance) {
                Proto.TrumpActiveMsg_38_14 netMsg = Singleton<TrumpChoiceMode>.Instance.getChoiceData((byte)type);
                if (code == 100 && current == cz) {
                    // In OnAdvance with their trumps present, the rent list is replaced first,
                    // then the rent panel is rebuilt.
                    if (type == TrumpChoiceType.OnAdvance && netMsg.theirTrump.Count > 0) {
                        Singleton<TrumpChoiceMode>.Instance.setRentList(netMsg.theirTrump, false);
                    }
                    updateToggle(current, true);
                }
                if (code == (byte)type) {
                    if (type == TrumpChoiceType.OnAdvance) {
                        // deadIdList is rebuilt before setActiveListId, which uses it to skip dead
                        // control trumps.
                        deadIdList.Clear();
                        for (int i = 0; i < netMsg.petHpInfo.Count; i++) {
                            if (netMsg.petHpInfo[i].val <= 0) {
                                deadIdList.Add(netMsg.petHpInfo[i].key);
                            }
                        }
                    }
                    // When the mode reports no control trump able to fight, the server lineup is
                    // discarded and the view starts empty.
                    if (Singleton<TrumpChoiceMode>.Instance.GetCanFightPetCount(type) <= 0) {
                        netMsg.activeList.Clear();
                    }
                    setActiveListId(netMsg.activeList);
                    updateToggle(current, true);
                    updateFightTrumps();
                    // The guide check runs only for a player level from 9 up to below 10.
                    if (MeVo.instance.Level >= 9 && MeVo.instance.Level < 10 && !Singleton<com.game.module.map.MapMode>.Instance.IsChangingScene) {                        
                        CheckShowGuide(); //新手指引
                    }
                }
            }
        }



        /// <summary>
        /// Rebuilds the lineup: an owned control trump that isn't dead becomes fightPetId, and the
        /// last one in the list wins. Other owned trumps are listed unless
        /// TianGongMode.checkHaveTrump is true, and ids not found in TrumpMode are listed as they
        /// are.
        /// </summary>
        private void setActiveListId(List<PActiveTrump> list) {
            fightPetId = 0;
            fightIdList.Clear();
            for (int i = 0; i < list.Count; i++) {
                TrumpVo vo = Singleton<TrumpMode>.Instance.GetTrumpById(list[i].id);
                if (vo != null) {
                    if (vo.SysTrump.control) {
                        if (deadIdList.Contains(list[i].id)) {
                            continue;
                        }
                        fightPetId = list[i].id;
                    } else {
                        if(!Singleton<com.game.module.tiangong.TianGongMode>.Instance.checkHaveTrump(vo.trumpId))
                        {
                            fightIdList.Add(list[i].id);
                        }
                    }
                } else {
                    fightIdList.Add(list[i].id);
                }
            }
            if (fightPetId == 0) {
                //没有阵灵时不能出战法宝
                fightIdList.Clear();
            }
        }

        /// <summary>
        /// Activates go, then shows star0 to star6 by count; a star of 3 shows star0 to star2, and
        /// 7 or more shows all.
        /// </summary>
        private void setStars(GameObject go, uint star) {
            go.SetActive(true);
            List<GameObject> list = new List<GameObject>();
            for (int j = 0; j < 7; j++) {
                list.Add(NGUITools.FindChild(go, "stars/star" + j));
            }
            for (int k = 0; k < list.Count; k++) {
                list[k].SetActive(k < star);
            }
        }

        /// <summary>
        /// The control trump comes first, then the list in slot order; saving, suits and the total
        /// preview all use this order.
        /// </summary>
        private List<uint> getTrumpAndPetIdList() {
            List<uint> ids = new List<uint>();
            if (fightPetId > 0) {
                ids.Add(fightPetId);
            }
            ids.AddRange(fightIdList);
            return ids;
        }

        /// <summary>
        /// True when any listed id resolves to an entry of the rent list.
        /// </summary>
        private Boolean hadRentTrump() {
            for (int i = 0; i < fightIdList.Count; i++) {
                if (Singleton<TrumpChoiceMode>.Instance.getRentPTrumpById(fightIdList[i]) != null) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查要添加的法宝是否与上阵的法宝是同一ID的
        /// </summary>
        private Boolean hasSameTrumpFight(uint id, Boolean isTrumpId = true) {
            uint trumpId;
            if (isTrumpId) {
                trumpId = id;
            } else {
                trumpId = Singleton<TrumpChoiceMode>.Instance.getTrumpVoById(id, type).trumpId;
            }
            for (int i = 0; i < fightIdList.Count; i++) {
                if (Singleton<TrumpChoiceMode>.Instance.getTrumpVoById(fightIdList[i], type).trumpId == trumpId) {
                    return true;
                }
            }
            return false;
        }
        public override void CloseView() {
            base.CloseView();

        }

        public override void Destroy()
        {
            // Pools and lists are emptied and both tips are destroyed.
            LingbaoObjs.Clear();
            FabaoObjs.Clear();
            FabaoRentObjs.Clear();
            FightTrumpObjs.Clear();
            TrumpSuitObjs.Clear();
            fightIdList.Clear();
            suits.Clear();
            suitTips.destroy();
            totalAttrTips.destroy();
        }
    }
}
