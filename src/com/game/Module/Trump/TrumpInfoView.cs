/*
 * Shows one trump's detail panel: name, level and exp bar, stars, soul-stone progress, five
 * equipment slots and fight value, plus skill and property subviews switched by two tabs. Init
 * finds every widget by child path and wires the click handlers. OpenView then looks up the trump
 * by trumpId, stores it in currentTrump, and SetTrumpInfo redraws the whole panel from it.
 * DataUpdated receives change codes from TrumpMode and GoodsMode; it re-reads or redraws the
 * trump, opens result views, or shows tips. Buttons send evolve, quality-up, embed and
 * show-to-chat requests through TrumpControl, and prev/next cycle through TrumpMode.AllTrumps.
 */
using System;
using System.Collections.Generic;
using Com.Game.Module.Manager;
using com.game.Public.Confirm;
using com.game.Public.Message;
using com.game.Public.UICommon;
using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.module.effect;
using com.game.module.test;
using com.game.utils;
using Com.Game.Module.Role;
using Com.Game.Module.Waiting;
using PCustomDataType;
using UnityEngine;

using com.game.vo;
namespace Com.Game.Module.Trump
{
    internal class TrumpInfoView : BaseView<TrumpInfoView>
    {
        private UILabel name;
        private UILabel lvLabel;
        private UIToggle skill;
        private UIToggle property;
        /// <summary>
        /// The tab whose subview is currently played forward; null until a tab is first chosen.
        /// OnCloseClick does not reset it, so the chosen tab survives closing and reopening.
        /// </summary>
        private UIToggle current;
        public TrumpSkillView skillView;
        public TrumpPropertyView propertyView;
        /// <summary>
        /// One-shot hook run by SkillPlayEnd when the skill view's forward tween ends, then
        /// cleared.
        /// </summary>
        public EventDelegate.Callback TweenPlayEndCallback;
        /// <summary>
        /// Slot objects named "1" to "5"; index i is slot position i+1, and OnEquipClick parses the
        /// object name as that position.
        /// </summary>
        private List<GameObject> equipObjs;
        /// <summary>
        /// Seven star sprites; SetStars shows the first star-count of them.
        /// </summary>
        private List<UISprite> stars;
        /// <summary>
        /// The trump being displayed; null before OpenView and after OnCloseClick, and read by most
        /// handlers.
        /// </summary>
        public TrumpVo currentTrump;
        /// <summary>
        /// Found under TrumpView's object rather than this panel, so TrumpView must exist when Init
        /// runs.
        /// </summary>
        private GameObject petTips;
        /// <summary>
        /// Moved over the slot of the item just worn when DataUpdated gets code 7.
        /// </summary>
        private GameObject equipTip;

        private GameObject light;
        private GameObject chose;
        private uint choseItemId;

        /// <summary>
        /// One-shot hook run at the end of OpenView and then cleared, so each assignment fires
        /// once.
        /// </summary>
        public EventDelegate.Callback GuideAfterOpenPetInfoView;
        /// <summary>
        /// Set in Init to the first slot's button.
        /// </summary>
        public Button GuideEquipButton;
        public Button btn_prev;
        public Button btn_next;
        public Button btn_expItem;
        public Button CloseButton;
        public Button btn_show;



        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.NoneLayer;
            }
        }

        private Button btnEvolve;
        private Button btnUpgrade;
        /// <summary>
        /// Scratch reference used by loadEffect to find and destroy an existing effect child; both
        /// loadEffect calls share it.
        /// </summary>
        private GameObject effect_30053;
		
        /// <summary>
        /// Binds every widget by its child path and assigns the click and state handlers. The
        /// subviews are created only when still null, so instances already assigned are reused, and
        /// each is given its own "skill" or "property" child. The loops over 1..5 and 1..7 depend
        /// on the slot and star children being named by those numbers. The last two calls start
        /// async effect loads under the evolve and upgrade button backgrounds; SetTrumpEquips later
        /// toggles those effects by path.
        /// </summary>
        protected override void Init()
        {
            name = NGUITools.FindInChild<UILabel>(gameObject, "info/name/label");
            lvLabel = NGUITools.FindInChild<UILabel>(gameObject, "info/level");
            CloseButton = NGUITools.FindInChild<Button>(gameObject, "info/btn_close");
            CloseButton.onClick = OnCloseClick;
            btn_prev = NGUITools.FindInChild<Button>(gameObject, "info/switchButtons/btn_prev");
            btn_prev.onClick = onBtnPrevClick;
            btn_next = NGUITools.FindInChild<Button>(gameObject, "info/switchButtons/btn_next");
            btn_next.onClick = onBtnNextClick;
            btn_expItem = NGUITools.FindInChild<Button>(gameObject, "info/btn_expItem");
            btn_expItem.onClick = onBtnExpItemClick;
            btn_show = NGUITools.FindInChild<Button>(gameObject, "info/btn_show");
            btn_show.onClick = ShowToChat;
            skill = NGUITools.FindInChild<UIToggle>(gameObject, "info/function/btn_skill");
            skill.onStateChange = OnStateChange;
            property = NGUITools.FindInChild<UIToggle>(gameObject, "info/function/btn_property");
            property.onStateChange = OnStateChange;

            if (skillView == null)
                skillView = new TrumpSkillView();
            skillView.initView(NGUITools.FindChild(gameObject, "skill"));
            if (propertyView == null)
                propertyView = new TrumpPropertyView();
            propertyView.initView(NGUITools.FindChild(gameObject, "property"));
            equipObjs = new List<GameObject>();
            for (int i = 1; i <= 5; i++)
            {
                GameObject equipObj = NGUITools.FindChild(gameObject, "info/equips/" + i);
                equipObj.GetComponent<Button>().onClick = OnEquipClick;
                // Each slot's tip icon uses the "common" atlas, so the sprite names that
                // SetTrumpEquips assigns are looked up there.
                NGUITools.FindInChild<UISprite>(equipObj, "tipicn").atlas = Singleton<AtlasManager>.Instance.GetAtlas("common");
                equipObjs.Add(equipObj);
            }
            GuideEquipButton = equipObjs[0].GetComponent<Button>();
            stars = new List<UISprite>();
            for (int i = 1; i <= 7; i++)
            {
                stars.Add(NGUITools.FindInChild<UISprite>(gameObject, "info/stars/" + i));
            }
            currentTrump = null;
            btnEvolve = NGUITools.FindInChild<Button>(gameObject, "info/function/evolve");
            btnEvolve.onClick = OnEvolveClick;
            btnUpgrade = NGUITools.FindInChild<Button>(gameObject, "info/function/upgrade");
            btnUpgrade.onClick = OnUpgradeClick;
            petTips = NGUITools.FindChild(Singleton<TrumpView>.Instance.gameObject, "tips/labeltips");
            equipTip = NGUITools.FindChild(gameObject, "info/equipTip");
            NGUITools.FindInChild<Button>(gameObject, "info/stone/add").onClick = OnAddStoneClick;
            loadEffect(this.FindInChild<Transform>("info/function/evolve/background").gameObject);
            loadEffect(this.FindInChild<Transform>("info/function/upgrade/background").gameObject);
        }

        /// <summary>
        /// Loads UI effect "30053" asynchronously and attaches a new instance under parent, named
        /// "30053", so SetTrumpEquips can find it by path. Any existing child with that name is
        /// destroyed first, so repeated loads never stack two effects. Its layer follows the
        /// parent's: an NGUI parent gets the Viewport layer, and any other gets TopUI.
        /// </summary>
        private void loadEffect(GameObject parent)
        {
            string url = UrlUtils.GetUIEffectUrl("30053");
            com.game.manager.AssetManager.Instance.LoadAsset<GameObject>(url, obj1 =>
            {
                // The callback can run after the panel is gone; Unity's == null is also true for a
                // destroyed object, so the attach is skipped.
                if (parent == null)
                {
                    return;
                }
                if (obj1 != null)
                {
                    effect_30053 = NGUITools.FindChild(parent, "30053");
                    if (effect_30053 != null)
                    {
                        Destroy(effect_30053);
                        effect_30053 = null;
                    }
                    GameObject effect_30051 = Instantiate(obj1) as GameObject;
                    CommonEffectControler.DoGameObject(effect_30051, url);
                    switch (LayerMask.LayerToName(parent.layer))
                    {
                        case "NGUI":
                            NGUITools.SetLayer(effect_30051, LayerMask.NameToLayer("Viewport"));
                            break;
                        default:
                            NGUITools.SetLayer(effect_30051, LayerMask.NameToLayer("TopUI"));
                            break;
                    }
                    // Kept inactive while it is renamed and reparented, and switched on only once
                    // it is placed.
                    effect_30051.SetActive(false);
                    effect_30051.name = "30053";
                    // Assigning transform.parent keeps the world transform, which would change
                    // localScale under a scaled parent, so the prefab's scale is saved and
                    // restored.
                    Vector3 scale = effect_30051.transform.localScale;
                    effect_30051.transform.parent = parent.transform;
                    effect_30051.transform.localPosition = Vector3.zero;
                    effect_30051.transform.localScale = scale;
                    effect_30051.transform.localEulerAngles = Vector3.zero;
                    effect_30051.SetActive(true);
                }
            }, null, true, true);
        }

        /// <summary>
        /// Opens the panel for the trump with this trumpId and redraws it. Prev/next call it again
        /// while the panel is open. The skill tab is chosen only when no tab has been chosen yet.
        /// The guide hook runs last, after the panel is filled.
        /// </summary>
        public void OpenView(uint trumpId)
        {
            base.OpenView();
            currentTrump = Singleton<TrumpMode>.Instance.GetTrumpByTrumpId(trumpId);
            // The skill view keeps its own reference to the trump, so it is updated whenever
            // currentTrump changes; DataUpdated does the same.
            skillView.currentTrumpVo = currentTrump;
            SetTrumpInfo();
            if (current == null)
            {
                skill.value = true;
            }
            if (GuideAfterOpenPetInfoView != null)
            {
                GuideAfterOpenPetInfoView();
                GuideAfterOpenPetInfoView = null;
            }
        }

        /// <summary>
        /// One DataUpdated handler serves both models; it tells them apart by the sender.
        /// CancelUpdateHandler removes the same pair.
        /// </summary>
        public override void RegisterUpdateHandler()
        {
            Singleton<TrumpMode>.Instance.dataUpdated += DataUpdated;
            Singleton<GoodsMode>.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<TrumpMode>.Instance.dataUpdated -= DataUpdated;
            Singleton<GoodsMode>.Instance.dataUpdated -= DataUpdated;
        }

        /// <summary>
        /// Opens the soul-stone source view for the displayed trump; does nothing when no trump is
        /// shown.
        /// </summary>
        private void OnAddStoneClick(GameObject obj)
        {
            if (currentTrump != null)
            {
                Singleton<TrumpSourceView>.Instance.show(currentTrump.trumpId);
            }
        }
        private void SkillPlayEnd()
        {
            if (TweenPlayEndCallback != null)
            {
                TweenPlayEndCallback();
                TweenPlayEndCallback = null;
            }
        }
        /// <summary>
        /// Both tab toggles share this handler. Only a switch to on is handled, and
        /// UIToggle.current says which toggle fired. The check against current keeps a reselected
        /// tab from replaying its animation. The old subview is reversed before current is
        /// reassigned, because PlayReverse picks its target from current. For the skill tab,
        /// SkillPlayEnd is added to the tween's OnEnd before playing forward, so
        /// TweenPlayEndCallback runs when that animation finishes.
        /// </summary>
        private void OnStateChange(bool state)
        {
            if (state)
            {
                if (UIToggle.current == skill && current != skill)
                {
                    PlayReverse();
                    current = skill;
                    EventDelegate.Add(skillView.tweenPlay.OnEnd, SkillPlayEnd);
                    skillView.PlayForward();

                }
                else if (UIToggle.current == property && current != property)
                {
                    PlayReverse();
                    current = property;
                    propertyView.PlayForward();
                }
            }
        }

        /// <summary>
        /// The slot's object name is its position, so slot "3" gives 3. That position, the
        /// equipment it needs (0 when no trump is set) and the trump id are passed to the equipment
        /// view.
        /// </summary>
        private void OnEquipClick(GameObject obj)
        {
            int positon = int.Parse(obj.name);
            uint needEquipId = 0;
            if (currentTrump != null)
            {
                needEquipId = (uint)TrumpLogic.GetNeedEquip(currentTrump.pTrump, positon);
            }
            Singleton<TrumpEquipView>.Instance.OpenView(needEquipId, positon, currentTrump.trumpId);
        }

        /// <summary>
        /// Reverses whichever subview is current; does nothing while no tab has been chosen.
        /// </summary>
        private void PlayReverse()
        {
            if (current == property)
                propertyView.PlayReverse();
            if (current == skill)
                skillView.PlayReverse();
        }

        /// <summary>
        /// Shows the shared tip label with the text and plays its tween from the start state.
        /// </summary>
        public void PlayPetTips(string text)
        {
            petTips.SetActive(true);
            petTips.GetComponent<UILabel>().text = text;
            petTips.GetComponent<TweenPlay>().PlayForward();
        }

        /// <summary>
        /// Redraws the panel from currentTrump, and returns at once when none is set. pTrump
        /// supplies the changing values (level, exp, star, quality); SysTrump supplies the config
        /// (title, name, soul_id, id). The exp bar is exp over the level row's exp: exp 150 with
        /// 600 needed gives 0.25 and "150/600". The stone bar works the same way: 30 stones with 60
        /// needed gives 0.5 and "30/60". At MaxStar it shows full, with a fixed text instead.
        /// Subviews, slots and switch buttons are refreshed last.
        /// </summary>
        private void SetTrumpInfo()
        {
            if (currentTrump == null)
                return;
            var trump = currentTrump.pTrump;
            var trumpVo = currentTrump.SysTrump;
            if (currentTrump != null)
            {
                ItemManager.Instance.InitItemByUId(NGUITools.FindChild(gameObject, "info/head"), TrumpVo.long2int(currentTrump.Id), ItemType.Trump);
                NGUITools.FindInChild<UISprite>(gameObject, "info/type/icon").spriteName = UIUtils.GetFiveImageName(trumpVo.title);
                name.text = TrumpLogic.GetGradeDes(trump.quality, trumpVo.name);
                SetStars(trump.star);
                // The config row keyed by the current level supplies exp, which is used as the
                // bar's maximum.
                var trumpLvVo = BaseDataMgr.instance.GetDataById<SysTrumpGropUp>(trump.level);
                float expMax = trumpLvVo.exp;
                lvLabel.text = LanguageManager.GetWord("TrumpInfoView_100") + trump.level;
                NGUITools.FindInChild<UISlider>(gameObject, "info/expbar").value = trump.exp / expMax;
                NGUITools.FindInChild<UILabel>(gameObject, "info/expbar/label").text = trump.exp + "/" + expMax;

                //神魂
                var container = NGUITools.AddMissingComponent<ItemContainer>(NGUITools.FindChild(gameObject, "info/stone/item")).initContainer();
                // Shows the trump's soul item in the container with a count of 0; the bag count is
                // shown by the bar below instead.
                container.setGoods((uint)trumpVo.soul_id, 0, true);
                container.updateGoodsSprite();
                int stoneCount = Singleton<GoodsMode>.Instance.getGoodsCountInBag((uint)trumpVo.soul_id);
                float stoneMax = 0;
                // Below MaxStar the stones needed for the next star come from TrumpLogic; stoneMax
                // is a float, so the int count divides to a fraction.
                if (trump.star < TrumpLogic.MaxStar)
                {
                    stoneMax = TrumpLogic.GetNeedStone(trumpVo.id, trump.star, true);
                    NGUITools.FindInChild<UISlider>(gameObject, "info/stone/num").value = stoneCount / stoneMax;
                    NGUITools.FindInChild<UILabel>(gameObject, "info/stone/num/label").text = stoneCount + "/" + stoneMax;

                }
                else
                {
                    NGUITools.FindInChild<UISlider>(gameObject, "info/stone/num").value = 1;
                    NGUITools.FindInChild<UILabel>(gameObject, "info/stone/num/label").text = LanguageManager.GetWord("TrumpInfoView_200");
                }

                NGUITools.FindInChild<UILabel>(gameObject, "info/fightvalue").text = currentTrump.fight.ToString();
                skillView.SetPetSkill(currentTrump);
                SetTrumpEquips(currentTrump.pTrump);
                propertyView.SetPetProperty(currentTrump);
                updateSwitchButtons();
            }
        }

        /// <summary>
        /// Sets each slot from TrumpLogic.CheckEquip for position i+1. States up to PICNOTENOUGH
        /// show an empty icon with a text label and, apart from WEAR_TEMP, a plus sprite. Higher
        /// states hide both and show the required item's icon. equipCount counts the slots in
        /// PICFREEEQUIP, and it decides the upgrade button's label, which OnUpgradeClick later
        /// compares to choose its mode. The two button effects are then shown only when CanUpgrade
        /// or CanEvolve holds for currentTrump.
        /// </summary>
        private void SetTrumpEquips(PTrump trump)
        {
            int equipCount = 0;
            for (int i = 0; i < equipObjs.Count; i++)
            {
                int state = TrumpLogic.CheckEquip(trump, i + 1);
                int needEquipId = TrumpLogic.GetNeedEquip(trump, i + 1);
                SysItemVo needEquip = BaseDataMgr.instance.GetDataById<SysItemVo>((uint)needEquipId);
                UILabel label = NGUITools.FindInChild<UILabel>(equipObjs[i], "label");
                UISprite sprite = NGUITools.FindInChild<UISprite>(equipObjs[i], "tipicn");
                // The inline comments number WEAR_TEMP to PICNOTENOUGH as 0 to 4, so this branch
                // covers every state up to 4.
                if (state <= (int)EquipState.PICNOTENOUGH) //锁状态
                {
                    NGUITools.FindChild(equipObjs[i], "label").SetActive(true);
                    ItemManager.Instance.InitItem(equipObjs[i], ItemManager.Instance.EMPTY_ICON, ItemType.BaseGoods);
                    // Slot widgets are reused on each redraw, so line spacing is reset here; only
                    // WEAR_TEMP sets it to 6.
                    label.spacingY = 0;
                    if (state == (int)EquipState.WEAR_TEMP) //0 可穿戴
                    {
                        label.text = LanguageManager.GetWord("TrumpInfoView_300");
                        label.color = ColorConst.FONT_MILKWHITE;
                        label.spacingY = 6;
                        NGUITools.SetActive(sprite, false);
                    }
                    else if (state == (int)EquipState.PICFREEEQUIP) //1 碎片可领取
                    {
                        equipCount++;
                        label.text = LanguageManager.GetWord("TrumpInfoView_400");
                        label.color = ColorConst.FONT_GREEN;
                        NGUITools.SetActive(sprite, true);
                        sprite.spriteName = "jiahao_g";
                    }
                    else if (state == (int)EquipState.FORVER_LOCK) //2 永久锁定
                    {
                        label.text = LanguageManager.GetWord("TrumpInfoView_500");
                        label.color = ColorConst.FONT_MILKWHITE;
                        NGUITools.SetActive(sprite, true);
                        sprite.spriteName = "jiahao_y";
                    }
                    else if (state == (int)EquipState.TIME_LOCK) //3 等级限制锁定
                    {
                        label.text = LanguageManager.GetWord("TrumpInfoView_600");
                        label.color = ColorConst.FONT_GREEN;
                        NGUITools.SetActive(sprite, true);
                        sprite.spriteName = "jiahao_g";
                    }
                    else if (state == (int)EquipState.PICNOTENOUGH) //4 碎片不足
                    {
                        label.text = LanguageManager.GetWord("TrumpInfoView_700");
                        label.color = ColorConst.FONT_MILKWHITE;
                        NGUITools.SetActive(sprite, true);
                        sprite.spriteName = "jiahao_y";
                    }
                }
                else
                {
                    // Outside the states 0 to 4 the slot shows the required equipment's own icon,
                    // with no label or plus sprite.
                    NGUITools.SetActive(label, false);
                    NGUITools.SetActive(sprite, false);
                    ItemManager.Instance.InitItem(equipObjs[i], (uint)needEquipId, ItemType.BaseGoods);
                }
            }
            //升级，进阶 点光效
            NGUITools.FindChild(gameObject, "info/function/upgrade/background/30053").SetActive(TrumpLogic.CanUpgrade(currentTrump.pTrump));
            // The evolve effect is on only while TrumpLogic.CanEvolve holds for the current trump.
            NGUITools.FindChild(gameObject, "info/function/evolve/background/30053").SetActive(TrumpLogic.CanEvolve(currentTrump.pTrump));
            // With at least one slot in PICFREEEQUIP the button reads TrumpInfoView_800, otherwise
            // TrumpInfoView_900.
            btnUpgrade.label.text = equipCount >= 1 ? LanguageManager.GetWord("TrumpInfoView_800") : LanguageManager.GetWord("TrumpInfoView_900");
        }

        /// <summary>
        /// Both switch buttons are shown only when TrumpMode holds more than one trump.
        /// </summary>
        private void updateSwitchButtons()
        {
            btn_prev.SetActive(Singleton<TrumpMode>.Instance.AllTrumps.Count > 1);
            btn_next.SetActive(Singleton<TrumpMode>.Instance.AllTrumps.Count > 1);
        }



        /// <summary>
        /// Reacts to model change codes. For TrumpMode, currentTrump is first re-read by Id so
        /// every branch sees the updated object. Code 3 redraws and shows attribute deltas; 4 and 5
        /// open the star-up or quality-up result with the old snapshot; 6 refreshes skills only
        /// while the skill tab is active; 7 marks the slot just worn; 9 refreshes skill points; 10
        /// shows a tip. A GoodsMode pet-goods update redraws only while a trump is shown.
        /// </summary>
        public override void DataUpdated(object sender, int code)
        {
            if (sender == Singleton<TrumpMode>.Instance)
            {
                currentTrump = Singleton<TrumpMode>.Instance.GetTrumpById((uint)currentTrump.Id);
                skillView.currentTrumpVo = currentTrump;
                if (code == 3) //更新属性
                {
                    SetTrumpInfo();
                    ShowUpdatedTrumpAttTips();
                }
                if (code == 4) //进阶成功
                {
                    Singleton<TrumpUpView>.Instance.OpenView(TrumpUpType.upStar, Singleton<TrumpMode>.Instance.trumpVoOld);
                }
                if (code == 5) //升品成功
                {
                    Singleton<TrumpUpView>.Instance.OpenView(TrumpUpType.upQuality, Singleton<TrumpMode>.Instance.trumpVoOld);
                }
                if (code == 6)
                {
                    if (current == skill)
                        skillView.SetPetSkill(currentTrump);
                }
                if (code == 7)
                {
                    //穿戴成功
                    Singleton<TrumpEquipView>.Instance.CloseView();
                    uint[] item = Singleton<TrumpMode>.Instance.WearedEquip;
                    // WearedEquip[0] is a 1-based slot position, so 2 selects equipObjs[1];
                    // equipTip takes that slot's local position.
                    equipTip.transform.localPosition = equipObjs[(int)item[0] - 1].transform.localPosition;
                    equipTip.SetActive(true);
                    SysItemVo goods = BaseDataMgr.instance.GetDataById<SysItemVo>(item[1]);
                }

                if (code == 10)
                {
                    PlayPetTips(LanguageManager.GetWord("TrumpInfoView_1000"));
                }

                if (code == 9)
                {
                    skillView.SetPetSkillPointInfo();
                }
            }
            else if (sender == Singleton<GoodsMode>.Instance)
            {
                if (code == GoodsMode.Instance.UPDATE_PET_GOODS)
                {
                    if (currentTrump != null)
                        SetTrumpInfo();
                }
            }
        }

        /// <summary>
        /// Shows floating tips for how each attribute changed between TrumpMode's old snapshot and
        /// the current data. It returns when no trump is shown or the snapshot belongs to another
        /// trump. The start point is the name label's position in this view's local space, moved
        /// right by the label width plus 25 and down 60. Each of the 17 attributes gets its own
        /// difference cast to int; Hp going from 1200 to 1350 passes 150.
        /// </summary>
        private void ShowUpdatedTrumpAttTips()
        {
            TrumpVo oldTrump = Singleton<TrumpMode>.Instance.trumpVoOld;
            if (currentTrump == null || oldTrump.trumpId != currentTrump.trumpId)
                return;
            TrumpVo curTrump = Singleton<TrumpMode>.Instance.GetTrumpByTrumpId(oldTrump.trumpId);
            Vector2 startPos = (Vector2)gameObject.transform.InverseTransformPoint(name.transform.position);
            startPos.x += name.width + 25;
            startPos.y -= 60;
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.HP, (int)(curTrump.Hp - oldTrump.Hp), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.HIT, (int)(curTrump.Hit - oldTrump.Hit), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.FLEX, (int)(curTrump.Flex - oldTrump.Flex), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.DODGE, (int)(curTrump.Dodge - oldTrump.Dodge), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.DEF_WOOD, (int)(curTrump.DefWood - oldTrump.DefWood), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.DEF_WATER, (int)(curTrump.DefWater - oldTrump.DefWater), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.DEF_GOLD, (int)(curTrump.DefGold - oldTrump.DefGold), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.DEF_FIRE, (int)(curTrump.DefFire - oldTrump.DefFire), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.DEF_EARTH, (int)(curTrump.DefEarth - oldTrump.DefEarth), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.DEF, (int)(curTrump.Def - oldTrump.Def), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.CRIT, (int)(curTrump.Crit - oldTrump.Crit), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.ATT_WOOD, (int)(curTrump.AttWood - oldTrump.AttWood), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.ATT_WATER, (int)(curTrump.AttWater - oldTrump.AttWater), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.ATT_GOLD, (int)(curTrump.AttGold - oldTrump.AttGold), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.ATT_FIRE, (int)(curTrump.AttFire - oldTrump.AttFire), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.ATT_EARTH, (int)(curTrump.AttEarth - oldTrump.AttEarth), startPos);
            Singleton<AttributeTipsView>.Instance.ShowAttributeTips(AttributeTipsView.AttributType.ATT, (int)(curTrump.Att - oldTrump.Att), startPos);
        }


        /// <summary>
        /// Shows the first starNum sprites and hides the rest: 3 shows three of seven, and any
        /// value of 7 or more shows all of them.
        /// </summary>
        private void SetStars(uint starNum)
        {
            for (int i = 0; i < stars.Count; i++)
            {
                NGUITools.SetActive(stars[i], i < starNum);
            }
        }

        /// <summary>
        /// When TrumpLogic.CanEvolve allows it, sends the star-up request with the trump's location
        /// and its id converted by long2int, then opens the waiting view tied to the button.
        /// Otherwise it shows one message at MaxStar and another below it. DataUpdated handles code
        /// 4 by opening the star-up result.
        /// </summary>
        private void OnEvolveClick(GameObject obj)
        {
            if (TrumpLogic.CanEvolve(currentTrump.pTrump))
            {
                Singleton<TrumpControl>.Instance.SendUpStarTrump(currentTrump.pTrump.location, TrumpVo.long2int(currentTrump.Id));
                Singleton<WaitingView>.Instance.DelayOpenView(btnEvolve);
            }
            else
            {
                if (currentTrump.pTrump.star == TrumpLogic.MaxStar)
                {
                    MessageManager.Show(LanguageManager.GetWord("TrumpInfoView_1100"));
                }
                else
                {
                    MessageManager.Show(LanguageManager.GetWord("TrumpInfoView_1200"));
                }
            }

        }

        /// <summary>
        /// Works in two modes, chosen by the button label that SetTrumpEquips set. When the label
        /// matches TrumpInfoView_1300, it sends one embed request for each slot whose state is
        /// PICFREEEQUIP, giving the 1-based position as a byte. Otherwise it works like
        /// OnEvolveClick, but for quality: it sends a quality-up request if CanUpgrade holds, or
        /// else shows a message chosen by whether quality is at MaxQuality.
        /// </summary>
        private void OnUpgradeClick(GameObject obj)
        {
            //改为一键强化装备
            if (btnUpgrade.label.text == LanguageManager.GetWord("TrumpInfoView_1300"))
            {
                PTrump trump = currentTrump.pTrump;
                for (int i = 0; i < equipObjs.Count; i++)
                {
                    int state = TrumpLogic.CheckEquip(trump, i + 1);
                    if (state == (int)EquipState.PICFREEEQUIP)
                    {//碎片可装备
                        int needEquipId = TrumpLogic.GetNeedEquip(trump, i + 1);
                        Singleton<TrumpControl>.Instance.SendEmbedItem(trump.location, trump.id, (byte)(i + 1));
                    }
                }
            }
            else
            {
                if (TrumpLogic.CanUpgrade(currentTrump.pTrump))
                {
                    Singleton<TrumpControl>.Instance.SendUpQuality(currentTrump.pTrump.location, TrumpVo.long2int(currentTrump.Id));
                    Singleton<WaitingView>.Instance.DelayOpenView(btnUpgrade);
                }
                else
                {
                    if (currentTrump.pTrump.quality == TrumpLogic.MaxQuality)
                    {
                        MessageManager.Show(LanguageManager.GetWord("TrumpInfoView_1400"));
                    }
                    else
                    {
                        MessageManager.Show(LanguageManager.GetWord("TrumpInfoView_1500"));
                    }
                }

            }
        }

        /// <summary>
        /// Clears the trump and both subviews before closing; the chosen tab in current is kept.
        /// </summary>
        private void OnCloseClick(GameObject obj)
        {
            currentTrump = null;
            skillView.clear();
            propertyView.clear();
            base.CloseView();
        }

        /// <summary>
        /// Finds the current trump's index in AllTrumps and reopens the panel on the nearest
        /// earlier entry with the same control flag.
        /// </summary>
        private void onBtnPrevClick(GameObject go)
        {
            int curIndex = Singleton<TrumpMode>.Instance.GetTrumpIndexById(TrumpVo.long2int(currentTrump.Id));
            TrumpVo petVo = getNearTrumpOrPet(curIndex, -1, currentTrump.SysTrump.control);
            OpenView(petVo.trumpId);
        }

        /// <summary>
        /// Like onBtnPrevClick, but steps forward.
        /// </summary>
        private void onBtnNextClick(GameObject go)
        {
            int curIndex = Singleton<TrumpMode>.Instance.GetTrumpIndexById(TrumpVo.long2int(currentTrump.Id));
            TrumpVo petVo = getNearTrumpOrPet(curIndex, 1, currentTrump.SysTrump.control);
            OpenView(petVo.trumpId);
        }

        /// <summary>
        /// Steps curIndex by value and wraps at both ends: with 4 trumps, index 3 plus 1 gives 0,
        /// and index 0 minus 1 gives 3. It recurses until it finds an entry whose SysTrump.control
        /// equals isPet. When the starting trump is in the list and has that flag, the search stops
        /// at the latest back on it after one lap.
        /// </summary>
        private TrumpVo getNearTrumpOrPet(int curIndex, int value, bool isPet)
        {
            curIndex += value;
            if(curIndex >= Singleton<TrumpMode>.Instance.AllTrumps.Count)
            {
                curIndex = 0;
            }
            if(curIndex < 0)
            {
                curIndex = Singleton<TrumpMode>.Instance.AllTrumps.Count - 1;
            }
            TrumpVo vo = Singleton<TrumpMode>.Instance.AllTrumps[curIndex];
            if (vo.SysTrump.control == isPet)
            {
                return vo;            
            }
            else
            {
                return getNearTrumpOrPet(curIndex,value,isPet);
            }
        }

        /// <summary>
        /// Opens the exp-item view for the displayed trump, keyed by trumpId.
        /// </summary>
        private void onBtnExpItemClick(GameObject go)
        {
            Singleton<TrumpExpView>.Instance.Show(currentTrump.trumpId, TrumpExpViewOpenType.BY_TRUMPID);
        }

        /// <summary>
        /// Returns the button of the first of the five slots whose label text equals the
        /// TrumpInfoView_1600 word, or null when none does.
        /// </summary>
        public Button GetGuideEquip()
        {
            for (int i = 0; i < 5; i++)
            {
                GameObject go = equipObjs[i];
                UILabel label = NGUITools.FindInChild<UILabel>(go, "label");
                if (label != null)
                {
                    if (label.text == LanguageManager.GetWord("TrumpInfoView_1600"))
                    {
                        return go.GetComponent<Button>();
                    }
                }
            }
            return null;
        }



        /// <summary>
        /// Allowed only when more than 5 seconds of Time.time have passed since
        /// TrumpControl.prevSendTime; otherwise it shows a wait message. A player with a guildId
        /// above 0 picks world or guild in an alert, and anyone else posts to world at once.
        /// </summary>
        public void ShowToChat(GameObject go)
        {
            if (Time.time - Singleton<TrumpControl>.Instance.prevSendTime > 5)
            {
                //世界和帮派的选择窗
                if (MeVo.instance.guildId > 0)
                {
                    ConfirmMgr.Instance.ShowCommonAlert(LanguageManager.GetWord("TrumpInfoView_1700"), LanguageManager.GetWord("TrumpInfoView_1800"), sendToWorld, LanguageManager.GetWord("TrumpInfoView_1900"), sendToGuild, LanguageManager.GetWord("TrumpInfoView_1800"));
                }
                else
                {
                    sendToWorld();
                }
            }
            else
            {
                MessageManager.Show(LanguageManager.GetWord("TrumpInfoView_2100"));
            }
        }



        /// <summary>
        /// Sends channel code 3 (guild) with the trump's Id converted to uint; sendToWorld sends
        /// code 1.
        /// </summary>
        private void sendToGuild()
        {
            Singleton<TrumpControl>.Instance.SendShowToChat(3, Convert.ToUInt32(currentTrump.Id));
        }
        private void sendToWorld()
        {
            Singleton<TrumpControl>.Instance.SendShowToChat(1, Convert.ToUInt32(currentTrump.Id));
        }
    }
}
