/*
 * Drives the tabbed equipment panel. One tab is a strengthen, upgrade and color section built into
 * this prefab; the other two are the Rune and Polish views, hosted in child objects. Toggle
 * changes go through TabViewOnClick to setClickNavState, which shows the chosen section and
 * reparents the shared EquipList under it when needed. EquipList selection events reach
 * onEquipClicked, which fills the labels, material slots and buttons and records costs and
 * material-shortage flags. The button handlers read that recorded state before sending requests
 * through AlchemyControl, and the public update methods re-run onEquipClicked when data changes.
 */
using UnityEngine;
using com.game;
using com.game.module.test;

using Assets.Scripts.com.game.module.Alchemy.Polish;
using com.game.vo;
using Com.Game.Module.Role.Equip;
using Assets.Scripts.com.game.module.Role.Role;
using Com.Game.Module.Waiting;
using Assets.Scripts.com.game.module.Role.Goods;
using System;
using com.game.Public.Confirm;
using System.Collections;
using System.Collections.Generic;
using Com.Game.Module.Tips;
using Assets.Scripts.com.game.utils;
using Com.Game.Module.Manager;
using Com.Game.Module.Role;
using com.game.consts;
using com.game.manager;
using com.game.Public.Message;
using com.game.module.effect;
using com.game.data;
using com.game.utils;
using Assets.Scripts.com.game.consts;

namespace Assets.Scripts.com.game.module.Alchemy
{
    class AlchemyView : BaseView<AlchemyView>
    {
        public override string url
        {
            get { return "UI/Alchemy/Alchemy.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.MiddleLayer; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        /// <summary>
        /// Detaches the shared EquipList object only when it is parented under the strengthen
        /// section, so it is no longer part of this view's hierarchy when base.Destroy runs; the
        /// alert is cleared afterwards.
        /// </summary>
        public override void Destroy()
        {
            if (Singleton<EquipList>.Instance.gameObject != null && Singleton<EquipList>.Instance.gameObject.transform.parent != null && Singleton<EquipList>.Instance.gameObject.transform.parent.gameObject == objEquipmentIntensify)
                Singleton<EquipList>.Instance.gameObject.transform.parent = null;
            base.Destroy();

            Singleton<EquipmentUpAlert>.Instance.Clear();
        }

        public override void CloseView()
        {
            Singleton<EquipmentUpAlert>.Instance.CloseView();
            base.CloseView();
        }

        public override bool IsShowMoney
        {
            get
            {
                return true;
            }
        }

        public override int panelID
        {
            get
            {
                return 2;
            }
        }
        /// <summary>
        /// Values are explicit and not contiguous; currentClickNavID holds one, and both switch
        /// statements map each value to its tab.
        /// </summary>
        public enum NAVIGATION_TYPE
        {
            NAV_ALCHEMY = 1,
            NAV_FUWEN = 3,
            NAV_POLISH = 4,
        }

        /// <summary>
        /// True while the strengthen buttons are shown, false once the selected equipment sits at
        /// its max_stren and the upgrade button replaces them; doEquipStren chooses its request by
        /// this flag.
        /// </summary>
        private bool _isStrenMode = true;

        private UILabel txtTitle;
        public Button btnClose;

        private UIToggle chkEquipment;  //装备强化 合成
        public UIToggle chkRune;       //符文

        public NAVIGATION_TYPE currentClickNavID = NAVIGATION_TYPE.NAV_ALCHEMY;
        public UIToggle chkPolish;

        private GameObject hhhd_rune;
        private GameObject hhhd_qianghua;


        private GameObject objEquipmentIntensify;/**坐落于中间部分的界面**/

        private ItemContainer material1Container;/**材料1的图标**/

        private ItemContainer material2Container;/**材料2的图标**/

        private ItemContainer mainColorGoodsContainer;/**当前装备强化主材图标**/

        private UISprite equipIcon;     /**装备图标**/
        private UILabel lblPropValue;   /**属性值**/
        private UILabel lblLevelAndName;/**名称级别**/

        private UILabel lblMaterial1Count; /**强化次数**/
        private UILabel lblMaterial2Count;/**节能灯笼数量**/

        public Button btnCer;      /**强化一次按钮**/

        public Button btnStren10;  /**强化10次按钮**/
        public Button btnUpgrade;  /**升级按钮**/
        private Button btnColor;   /**升阶按钮**/
        private UILabel lblTipValue;

        private UILabel lblTipColor;

        private UISlider colorProgressBar;  /**进度条**/
        private UILabel lblProgressValue; /**进度条的值**/
        private UILabel lblEquipTotalPower;/**所有装备总战力**/

        private ItemContainer currentStrenItemContainer;   /**选中的强化装备的ItemCell**/
        /// <summary>
        /// Strength table row for the next level, set by onEquipClicked;
        /// updateAlchemyEquipSuccessRate writes the tip only while this is non-null.
        /// </summary>
        private SysStrenthVo _currentStenthVo;        /**选中的强化装备的强化数据**/
        private ItemContainer currentColorItemContainer;   /**选中的升阶装备的ItemCell**/

        /// <summary>
        /// Extra rate passed to updateAlchemyEquipSuccessRate, also shown by onEquipClicked in the
        /// strengthen tip.
        /// </summary>
        private uint currentSuccessRate = 0;      /**当前强化概率值**/

        /// <summary>
        /// True when the next strength level would exceed the number of rows in the strength table;
        /// doEquipStren then shows a message instead of sending a request.
        /// </summary>
        private bool _isFullAlchemyLevel = false;

        /// <summary>
        /// The _isGoodsLuck flags record shortages found by onEquipClicked: 1 and 2 for the two
        /// material slots, 3 for the color material. While one is set, the click handlers open
        /// GoodsGuideToGetView instead of sending a request, using the matching goodsIdLuck value.
        /// </summary>
        private bool _isGoodsLuck1 = false;

        private bool _isGoodsLuck2 = false;

        private bool _isGoodsLuck3 = false;

        private uint goodsIdLuck1 = 0;

        private uint goodsIdLuck2 = 0;

        private uint goodsIdLuck3 = 0;

        /// <summary>
        /// Gold cost of the next strengthen, taken from the silver column in onEquipClicked and
        /// checked by doEquipStren before any request.
        /// </summary>
        private int currentGoldConsume = 0;
        /// <summary>
        /// 查找元素
        /// </summary>
        protected override void Init()
        {
            txtTitle = FindInChild<UILabel>("bg/title_bg/title");
            btnClose = FindInChild<Button>("btn_close");
            // The close button also closes EquipList, which this view opens under its own
            // sections.
            btnClose.onClick += delegate
            {
                Singleton<EquipList>.Instance.CloseView();
                CloseView();
            };

            chkEquipment = FindInChild<UIToggle>("function/chb_menu_zhuangbei");
            chkRune = FindInChild<UIToggle>("function/chb_menu_Fuwen");
            chkPolish = FindInChild<UIToggle>("function/chb_menu_xilian");


            hhhd_qianghua = NGUITools.FindChild(chkEquipment.gameObject, "hhhd");
            hhhd_rune = NGUITools.FindChild(chkRune.gameObject, "hhhd");
            hhhd_qianghua.SetActive(false);
            hhhd_rune.SetActive(false);

            lblPropValue = FindInChild<UILabel>("EquipmentIntensify/right/propValue");
            lblLevelAndName = FindInChild<UILabel>("EquipmentIntensify/right/levelAndName");
            lblMaterial1Count = FindInChild<UILabel>("EquipmentIntensify/right/material1_count");
            lblMaterial2Count = FindInChild<UILabel>("EquipmentIntensify/right/material2_count");

            btnCer = FindInChild<Button>("EquipmentIntensify/right/btn_cer");
            btnCer.onClick = onCerClicked;

            // btnCer and btnUpgrade share one handler; doEquipStren tells strengthen from upgrade
            // by _isStrenMode, not by which button was pressed.
            btnUpgrade = FindInChild<Button>("EquipmentIntensify/right/btn_upgrade");
            btnUpgrade.onClick = onCerClicked;

            btnStren10 = FindInChild<Button>("EquipmentIntensify/right/btn_stren_10");
            btnStren10.onClick += onStren10Clicked;


            btnColor = FindInChild<Button>("EquipmentIntensify/right/btn_color");
            btnColor.onClick = onColorClicked;


            lblTipValue = FindInChild<UILabel>("EquipmentIntensify/right/tip");

            lblTipColor = FindInChild<UILabel>("EquipmentIntensify/right/colortip");

            objEquipmentIntensify = FindChild("EquipmentIntensify");

            // The alert, Polish and Rune singletons take their gameObject from children of this
            // prefab and start hidden; setClickNavState opens the Rune and Polish views later.
            Singleton<EquipmentUpAlert>.Instance.gameObject = FindChild("EquipmentUpAlert");
            Singleton<EquipmentUpAlert>.Instance.gameObject.SetActive(false);

            Singleton<PolishView>.Instance.gameObject = FindChild("Polish");
            Singleton<PolishView>.Instance.gameObject.SetActive(false);

            Singleton<RuneView>.Instance.gameObject = FindChild("Rune");
            Singleton<RuneView>.Instance.gameObject.SetActive(false);

            #region  材料1容器
            GameObject go = null;

            go = FindChild("EquipmentIntensify/right/material1");
            material1Container = go.AddMissingComponent<ItemContainer>();
            #endregion
            #region  材料2容器

            go = FindChild("EquipmentIntensify/right/material2");
            material2Container = go.AddMissingComponent<ItemContainer>();
            #endregion
            #region 主材容器
            go = FindChild("EquipmentIntensify/right/colorGood");
            mainColorGoodsContainer = go.AddMissingComponent<ItemContainer>();
            #endregion

            equipIcon = FindInChild<UISprite>("EquipmentIntensify/right/equipIcon");

            colorProgressBar = FindInChild<UISlider>("EquipmentIntensify/right/psb_gundongtiao");

            lblProgressValue = FindInChild<UILabel>("EquipmentIntensify/right/psb_gundongtiao/value");

            lblEquipTotalPower = FindInChild<UILabel>("EquipmentIntensify/right/total_power");

            // The containers are initialised and then given the empty icon, so the slots show a
            // blank frame until an equipment is selected.
            material1Container.initContainer();

            material2Container.initContainer();


            mainColorGoodsContainer.initContainer();

            //初始化材料容器显示空图标和背景

            Singleton<ItemManager>.Instance.InitItem(material1Container, Singleton<ItemManager>.Instance.EMPTY_ICON, ItemType.Equip);
            Singleton<ItemManager>.Instance.InitItem(material2Container, Singleton<ItemManager>.Instance.EMPTY_ICON, ItemType.Equip);
            Singleton<ItemManager>.Instance.InitItem(mainColorGoodsContainer, Singleton<ItemManager>.Instance.EMPTY_ICON, ItemType.Equip);

            objEquipmentIntensify.SetActive(true);
            // The equipment tab is selected before the onChange handlers are added, so this
            // initial set does not run TabViewOnClick.
            chkEquipment.value = true;

            EventDelegate.Add(chkEquipment.onChange, TabViewOnClick);
            EventDelegate.Add(chkRune.onChange, TabViewOnClick);
            EventDelegate.Add(chkPolish.onChange, TabViewOnClick);

            Reset();
        }

        //朝于初始化
        public void Reset()
        {
            // Returns without effect until Init has found the labels, since Reset is public and
            // these fields are null before then.
            if (lblLevelAndName != null)
            {
                lblLevelAndName.text = string.Empty;
                lblPropValue.text = string.Empty;
                lblMaterial1Count.text = string.Empty;
                lblMaterial2Count.text = string.Empty;
                lblTipValue.text = string.Empty;
                lblTipColor.text = string.Empty;
                colorProgressBar.value = 0;
                lblProgressValue.text = string.Empty;
                lblEquipTotalPower.text = string.Empty;
                currentStrenItemContainer = null;
            }
        }

        /// <summary>
        /// Waits one frame (yield return 0) and then selects the toggle; setting value is what runs
        /// the onChange handlers added in Init when the state changes.
        /// </summary>
        private IEnumerator delayToChangeToggle(UIToggle toggle)
        {
            yield return 0;
            toggle.startsActive = true;
            toggle.value = true;
        }

        /// <summary>
        /// 关闭前操作
        /// </summary>
        protected override void HandleBeforeCloseView()
        {
            // Drops the remembered selection so the next open picks again in
            // setFirstSelectEquipment, and closes the child views this panel opens.
            currentStrenItemContainer = null;
            Singleton<EquipList>.Instance.CloseView();
            Singleton<PolishView>.Instance.CloseView();
            Singleton<RuneView>.Instance.CloseView();
        }

        /// <summary>
        /// 点击Tab页处理事件
        /// </summary>
        void TabViewOnClick()
        {
            // Only a toggle turning on is handled; the event from the toggle turning off is
            // ignored. If CheckOpenState fails for Polish or Rune, currentClickNavID keeps its old
            // tab and setClickNavState re-selects it. For example, on the equipment tab a failed
            // Rune check sets chkEquipment.value back to true.
            bool isRefreshNavBtn = false;
            UIToggle clickToggle = UIToggle.current;

            if (clickToggle.Equals(chkEquipment))
            {
                if (UIToggle.current.value)
                {
                    currentClickNavID = NAVIGATION_TYPE.NAV_ALCHEMY;
                    isRefreshNavBtn = true;
                }
            }
            else if (clickToggle.Equals(chkPolish))
            {
                if (UIToggle.current.value)
                {
                    if (OpenLevelLimitManager.CheckOpenState(54, true))
                        currentClickNavID = NAVIGATION_TYPE.NAV_POLISH;
                    isRefreshNavBtn = true;
                }
            }
            else if (clickToggle.Equals(chkRune))
            {
                if (UIToggle.current.value)
                {
                    if (OpenLevelLimitManager.CheckOpenState(52, true))
                    {
                        currentClickNavID = NAVIGATION_TYPE.NAV_FUWEN;
                    }
                    isRefreshNavBtn = true;
                }
            }

            if(isRefreshNavBtn)
                setClickNavState(currentClickNavID);
        }

        private void setClickNavState(NAVIGATION_TYPE type)
        {            
            // Each case selects its toggle, shows only its own section and closes the other child
            // views. EquipList is reparented, unregistered from ViewManager and reopened only when
            // it is closed or sits under another section, so returning to the same tab keeps the
            // list as it is.
            switch (type)
            {
                case NAVIGATION_TYPE.NAV_ALCHEMY:
                    #region 打开强化界面
                    chkEquipment.value = true;
                    objEquipmentIntensify.SetActive(true);

                    Singleton<PolishView>.Instance.CloseView();
                    Singleton<RuneView>.Instance.CloseView();
                    if (!Singleton<EquipList>.Instance.IsOpened || Singleton<EquipList>.Instance.parent != objEquipmentIntensify.transform)
                    {
                        Singleton<EquipList>.Instance.setParent(objEquipmentIntensify.transform, EquipList.OpenMode.AlchemyViewMode);
                        ViewManager.UnRegister(Singleton<EquipList>.Instance);
                        Singleton<EquipList>.Instance.OpenView();
                    }

                    // Runs after EquipList is open, so it can read the list's current or first
                    // item.
                    setFirstSelectEquipment();

                    txtTitle.text = LanguageManager.GetWord("AlchemyView_100");

                    #endregion
                    break;
                case NAVIGATION_TYPE.NAV_FUWEN:
                    #region 打开符文界面

                    chkRune.value = true;
                    objEquipmentIntensify.SetActive(false);
                    Singleton<PolishView>.Instance.CloseView();
                    Singleton<RuneView>.Instance.CloseView();
                    Singleton<RuneView>.Instance.OpenView();
                    txtTitle.text = LanguageManager.GetWord("AlchemyView_200");

                    #endregion
                    break;
                case NAVIGATION_TYPE.NAV_POLISH:
                    #region 打开打磨界面

                    chkPolish.value = true;
                    objEquipmentIntensify.SetActive(false);
                    Singleton<RuneView>.Instance.CloseView();

                    Singleton<PolishView>.Instance.OpenView();
                    // Polish gets the list under its own object in PolishMode, and PolishView
                    // makes its own first selection.
                    if (!Singleton<EquipList>.Instance.IsOpened || Singleton<EquipList>.Instance.parent != Singleton<PolishView>.Instance.gameObject.transform)
                    {
                        Singleton<EquipList>.Instance.setParent(Singleton<PolishView>.Instance.gameObject.transform, EquipList.OpenMode.PolishMode);
                        ViewManager.UnRegister(Singleton<EquipList>.Instance);
                        Singleton<EquipList>.Instance.OpenView();
                    }


                    Singleton<PolishView>.Instance.setFirstSelectEquipment();
                    txtTitle.text = LanguageManager.GetWord("AlchemyView_300");
                    #endregion
                    break;
            }
        }

        protected override void HandleAfterOpenView()
        {
            // Total power is refreshed on every open, before the tab is restored.
            lblEquipTotalPower.text = LanguageManager.GetWord("AlchemyView_400") + Singleton<EquipList>.Instance.getEquipmentsTotalPower().ToString();
            
            // The restore is delayed a frame through delayToChangeToggle; chkEquipment only hosts
            // the coroutine in all three cases.
            switch (currentClickNavID)
            {
                case NAVIGATION_TYPE.NAV_ALCHEMY:
                    chkEquipment.StartCoroutine(delayToChangeToggle(chkEquipment));
                    break;
                case NAVIGATION_TYPE.NAV_FUWEN:
                    chkEquipment.StartCoroutine(delayToChangeToggle(chkRune));
                    break;
                case NAVIGATION_TYPE.NAV_POLISH:
                    chkEquipment.StartCoroutine(delayToChangeToggle(chkPolish));
                    break;
            }

            //符文系統UI提示
            hhhd_rune.SetActive(Singleton<RuneMode>.Instance.checkNeedTips());
        }

        /// <summary>
        /// Next time Update may refresh the strengthen red dot, so ShowTips is read at most once
        /// per second. For example, a frame at 3.2 s sets the next check to 4.2 s.
        /// </summary>
        private float nextShowTipsTime=0;
        public override void Update()
        {
            if (UnityEngine.Time.time > nextShowTipsTime)
            {
                nextShowTipsTime = UnityEngine.Time.time + 1;
                hhhd_qianghua.SetActive(Singleton<AlchemyMode>.Instance.ShowTips);
            }
        }

        /// <summary>
        /// Each += here has a matching -= in CancelUpdateHandler; the EquipList events are static,
        /// so a removal left out would keep this view's handlers attached.
        /// </summary>
        public override void RegisterUpdateHandler()
        {
            EquipList.AlchemyEquipSelected += onEquipClicked;
            EquipList.EquipListLoadFinished += onEquipListLoadFinished;
            Singleton<RuneMode>.Instance.dataUpdated += UpdateRuneHandler;
            Singleton<RoleMode>.Instance.dataUpdated += updateGoldHandler;
        }

        public override void CancelUpdateHandler()
        {
            EquipList.AlchemyEquipSelected -= onEquipClicked;
            EquipList.EquipListLoadFinished -= onEquipListLoadFinished;
            Singleton<RuneMode>.Instance.dataUpdated -= UpdateRuneHandler;
            Singleton<RoleMode>.Instance.dataUpdated -= updateGoldHandler;
        }

        /// <summary>
        /// On a fortune update, recolors only the second material label: red when the bag holds
        /// fewer than material2Count of material2Id, normal otherwise. Those fields are set only by
        /// the max-strength branch of onEquipClicked. While material2Count is 0 the bag count is
        /// never lower, so the label stays normal.
        /// </summary>
        public void updateGoldHandler(object sender, int code)
        {
            if (Singleton<RoleMode>.Instance.UPDATE_FORTUNE == code)
            {
                if (Singleton<GoodsMode>.Instance.getGoodsCountInBag(material2Id) < material2Count)
                {
                    lblMaterial2Count.color = new Color(254/255f, 0, 0, 1);
                }
                else
                {
                    lblMaterial2Count.color = new Color(185/255f, 170/255f, 157/255f, 1);
                }
            }
        }

        private void UpdateRuneHandler(object sender, int code)
        {
            if (code == Singleton<RuneMode>.Instance.UPDATE_RED_TIPS)
            {
                hhhd_rune.SetActive(Singleton<RuneMode>.Instance.checkNeedTips());
            }
        }

        /// <summary>
        /// 如果没有选中装备，设置第一个装备为默认选中项
        /// </summary>
        private void setFirstSelectEquipment()
        {
            // With RoleView open, EquipList's current selection replaces the remembered one;
            // otherwise the remembered container stays, and the first equipment is the fallback.
            // An empty container stops here without selecting anything.
            if (Singleton<RoleView>.Instance.IsOpened)
            {
                currentStrenItemContainer = Singleton<EquipList>.Instance.currentSelectedItem;
            }
            if (currentStrenItemContainer == null)
            {
                currentStrenItemContainer = Singleton<EquipList>.Instance.GetFirstEquip();
            }
            if (currentStrenItemContainer != null)
            {
                if (currentStrenItemContainer.isEmpty())
                {
                    return;
                }
                Singleton<EquipList>.Instance.SetSelectItem(currentStrenItemContainer);
                onEquipClicked(currentStrenItemContainer);
            }
        }

        /// <summary>
        /// 强化一次点击事件
        /// </summary>
        private void onCerClicked(GameObject go)
        {
            doEquipStren(go, 1);
        }

        /// <summary>
        /// 强化10次点击事件
        /// </summary>
        private void onStren10Clicked(GameObject go)
        {
            doEquipStren(go, 10);
        }

        /// <summary>
        /// n is the strengthen count, 1 or 10 from the buttons, and the upgrade path ignores it.
        /// The checks run in order: a full level shows a message, short gold returns without a
        /// request, and a material shortage opens the item guide.
        /// </summary>
        private void doEquipStren(GameObject go, byte n)
        {
            if (currentStrenItemContainer != null && currentStrenItemContainer.isEmpty() == false)
            {
                if (_isStrenMode)
                {
                    if (_isFullAlchemyLevel)
                    {
                        MessageManager.Show(LanguageManager.GetWord("AlchemyView_500"));
                        return;
                    }

                    if (!GoodsConst.isGoldEnough(currentGoldConsume))
                    {
                        return;

                    }

                    // In strengthen mode only slot 1 is checked, and the guide opens for the same
                    // fixed id that onEquipClicked puts in that slot.
                    if (_isGoodsLuck1)
                    {
                        Singleton<GoodsGuideToGetView>.Instance.OpenTheView(100001);
                        return;
                    }
                    Singleton<AlchemyControl>.Instance.startStren(currentStrenItemContainer.Id, n);
                }
                else
                {
                    // If both slots are short, the guide opens for slot 1's material.
                    if (_isGoodsLuck1 || _isGoodsLuck2)
                    {
                        Singleton<GoodsGuideToGetView>.Instance.OpenTheView(_isGoodsLuck1 ? goodsIdLuck1 : goodsIdLuck2);
                        return;
                    }

                    Singleton<AlchemyControl>.Instance.equipUpgrade(currentStrenItemContainer.Id);
                }
                // The waiting view is tied to btnCer for both strengthen and upgrade requests.
                Singleton<WaitingView>.Instance.DelayOpenView(btnCer);
            }
            else
            {
                MessageManager.Show(LanguageManager.GetWord("AlchemyView_600") );
            }
        }

        /// <summary>
        /// 升阶按钮点击事件
        /// </summary>
        private void onColorClicked(GameObject go)
        {
            // Needs a selected equipment and a color material already shown in
            // mainColorGoodsContainer; _isGoodsLuck3 is true when the bag holds less than the
            // color row's required number.
            if (currentStrenItemContainer != null && currentStrenItemContainer.isEmpty() == false && mainColorGoodsContainer.isEmpty() == false)
            {
                if (_isGoodsLuck3)
                {
                    Singleton<GoodsGuideToGetView>.Instance.OpenTheView(goodsIdLuck3);
                    return;
                }
                Singleton<AlchemyControl>.Instance.equipColor(currentStrenItemContainer.Id);
                Singleton<WaitingView>.Instance.DelayOpenView(btnColor);
            }
            else
            {
                MessageManager.Show(LanguageManager.GetWord("AlchemyView_700"));
            }
        }

        /// <summary>
        /// 装备列表加载完成事件
        /// </summary>
        private void onEquipListLoadFinished(GameObject go)
        {
            // Acts only on the strengthen tab and only when EquipList has nothing selected; it
            // then selects the first non-empty equipment the same way setFirstSelectEquipment
            // does.
            if (currentClickNavID != NAVIGATION_TYPE.NAV_ALCHEMY)
                return;

            if (Singleton<EquipList>.Instance.currentSelectedItem == null)
            {
                ItemContainer ic = Singleton<EquipList>.Instance.GetFirstEquip();
                if (ic != null)
                {
                    if (ic.isEmpty())
                    {
                        return;
                    }
                    Singleton<EquipList>.Instance.SetSelectItem(ic);
                    onEquipClicked(ic);
                }
            }
        }

        /// <summary>
        /// 更新装备材料数量
        /// </summary>
        public void updateMeterialCount()
        {
            // Re-runs onEquipClicked on the current selection, so counts, colors and shortage
            // flags are recomputed.
            if (currentStrenItemContainer != null)
            {
                onEquipClicked(currentStrenItemContainer);
            }
        }

        /// <summary>
        /// 播放装备升级的特效
        /// </summary>
        public void AddAlchemyEquipEffect()
        {
            // Returns only when gameObject is null and the view is closed. The same check is
            // repeated in the callback before the effect is parented to equipIcon, placed at its
            // origin at unit scale and moved to the TopUI layer.
            if (gameObject == null && IsOpened == false) return;
            EffectMgr.Instance.CreateUIEffect("30041", Vector3.zero, null, true, (GameObject obj) =>
            {
                if (gameObject == null && IsOpened == false) return;
                obj.transform.parent = equipIcon.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                NGUITools.SetLayer(obj, LayerMask.NameToLayer("TopUI"));
            });

        }


        /// <summary>
        /// 刷新装备更新(统帅改变)
        /// </summary>
        public void updateAlchemyEquip(uint id)
        {
            // Refreshes only when id matches the selected equipment, then asks AlchemyControl for
            // its success rate; updateAlchemyEquipSuccessRate accepts a rate only for a matching
            // id.
            if (gameObject == null && IsOpened == false) return;
            if ( currentStrenItemContainer != null && currentStrenItemContainer.GoodsInfo != null && currentStrenItemContainer.GoodsInfo.id == id)
            {
                onEquipClicked(currentStrenItemContainer);
                Singleton<AlchemyControl>.Instance.getStrenSuccessRate(id);
            }
        }

        /// <summary>
        /// 更新强化概率
        /// </summary>
        public void updateAlchemyEquipSuccessRate(uint id, uint rate)
        {
            // The tip shows success / 100 and appends the extra rate only when it is above zero.
            // Success 8500 with rate 5 shows 85 and " + 5%"; with rate 0 it shows just 85. In
            // upgrade mode the rate is stored but the tip is left unchanged.
            if (_currentStenthVo != null && currentStrenItemContainer != null && currentStrenItemContainer.GoodsInfo != null && currentStrenItemContainer.GoodsInfo.id == id)
            {
                currentSuccessRate = rate;
                if (_isStrenMode)
                    lblTipValue.text = string.Format(LanguageManager.GetWord("AlchemyView_800"), _currentStenthVo.success / 100 ,currentSuccessRate <= 0 ? string.Empty : " + " + currentSuccessRate + "%");
            }
        }

        /// <summary>
        /// 刷新升阶装备
        /// </summary>
        public void updateColorEquip(uint id)
        {
            // Re-draws only when id matches the container's goods; onEquipClicked then applies its
            // usual tab and position checks.
            if (currentColorItemContainer != null && currentColorItemContainer.GoodsInfo != null && currentColorItemContainer.GoodsInfo.id == id)
            {
                onEquipClicked(currentColorItemContainer);
            }
        }

        /// <summary>
        /// Turns a percent into a factor, e.g. an effect of 120 gives 1.2; onEquipClicked uses it
        /// to scale attribute values by the color's effect.
        /// </summary>
        private float getRate(int percent)
        {
            return ((float)percent) / 100;
        }

        /// <summary>
        /// Id and required count of the second upgrade material, set in the max-strength branch of
        /// onEquipClicked and read by updateGoldHandler.
        /// </summary>
        private uint material2Count = 0;
        private uint material2Id = 0;

        /// <summary>
        /// Ignored outside the strengthen tab, so selections made while EquipList serves Polish
        /// leave this section unchanged. Equipment at pos 7, 8 or 9 only shows a message and keeps
        /// the previous selection.
        /// </summary>
        private void onEquipClicked(ItemContainer item)
        {
            if (currentClickNavID != NAVIGATION_TYPE.NAV_ALCHEMY)
                return;

            if (item.EquipVo != null && item.EquipVo.pos == 7)
            {
                MessageManager.Show(LanguageManager.GetWord("AlchemyView_900"));
                return;
            }
            else if (item.EquipVo != null && item.EquipVo.pos == 8)
            {
                MessageManager.Show(LanguageManager.GetWord("AlchemyView_1000"));
                return;
            }
            else if (item.EquipVo != null && item.EquipVo.pos == 9)
            {
                MessageManager.Show(LanguageManager.GetWord("AlchemyView_1100"));
                return;
            }

            lblEquipTotalPower.text =LanguageManager.GetWord("AlchemyView_1200") + Singleton<EquipList>.Instance.getEquipmentsTotalPower().ToString();
            // The item becomes the selection before it is drawn, and the update methods re-run
            // this method with it.
            currentStrenItemContainer = item;
            if (item != null)
            {
                // The first entry of the goods' equip data supplies the color and the current
                // strength level used below.
                PCustomDataType.PEquip pEquip = item.GoodsInfo.equip[0];

                #region 装备未强化，显示装备升阶界面
                // An item with max_stren 0 gets the blank layout: slots emptied and their press
                // handlers cleared, both count labels and all four buttons hidden, so no request
                // can be sent for it.
                if (item.EquipVo.max_stren == 0)
                {
                    lblLevelAndName.text = ColorUtils.GetEquipColor(pEquip.color, item.EquipVo.name);

                    material1Container.onPress = null;
                    material2Container.onPress = null;
                    mainColorGoodsContainer.onPress = null;
                    Singleton<ItemManager>.Instance.InitItem(material1Container, Singleton<ItemManager>.Instance.EMPTY_ICON, ItemType.BaseGoods);
                    Singleton<ItemManager>.Instance.InitItem(material2Container, Singleton<ItemManager>.Instance.EMPTY_ICON, ItemType.BaseGoods);
                    Singleton<ItemManager>.Instance.InitItem(mainColorGoodsContainer, Singleton<ItemManager>.Instance.EMPTY_ICON, ItemType.BaseGoods);
                    lblPropValue.text = LanguageManager.GetWord("AlchemyView_1300");
                    lblTipColor.text = LanguageManager.GetWord("AlchemyView_1400");
                    lblMaterial1Count.SetActive(false);
                    lblMaterial2Count.SetActive(false);
                    colorProgressBar.value = 0;
                    lblProgressValue.text = null;
                    btnCer.SetActive(false);
                    btnUpgrade.SetActive(false);
                    btnColor.SetActive(false);
                    btnStren10.SetActive(false);
                    
                    return;
                }
                #endregion
                else
                {
                    lblMaterial1Count.SetActive(true);
                    lblMaterial2Count.SetActive(true);
                    btnColor.SetActive(true);
                    lblLevelAndName.text = string.Format("{0} {1}", ColorUtils.GetEquipColor(pEquip.color, item.EquipVo.name), ColorUtils.GetColorText("[FED600]", "+" + pEquip.stren));
                    // Quality colors are indexed from zero, so color 1 uses entry 0.
                    lblLevelAndName.color = GoodsConst.QUALITY_COLOR_STYLE[item.EquipVo.color-1];

                    equipIcon.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
                    //暂时从字符串转为数字下标
                    equipIcon.spriteName = item.EquipVo.icon.ToString();
                    // The sprite name is the icon number as text, looked up in the CommonIcon
                    // atlas.
                    equipIcon.MakePixelPerfect();

                    //强化类型索引
                    int index = item.EquipVo.pos - 1;

                    // eType is the first number in stren_type and picks which of att, def or hp
                    // supplies the base and per-level values. The index above is pos - 1 and picks
                    // the column in the strength row's solid and silver arrays, e.g. pos 1 reads
                    // element 0.
                    int eType = StringUtils.GetStringToInt(item.EquipVo.stren_type)[0];//类型
                    string typeName = PlayerConst.getPropertyNameById((PropertyConst)eType);//类型的名字

                    int attBase = 0;//基础值
                    int attIndex = 0;//强化值

                    // The color row gives the material id and required count for the progress bar.
                    // Holding 3 of 10 needed gives 0.3 and "3/10"; a required count of 0 gives 0
                    // instead of dividing by zero.
                    SysColorVo colorVo = BaseDataMgr.instance.getColorVo(pEquip.color);//主材的id
                    uint mainID = (uint)colorVo.item;
                    int goodsCount = colorVo.number;//当前默认是最大显示进度
                    mainColorGoodsContainer.setGoods(mainID);
                    Singleton<ItemManager>.Instance.InitItem(mainColorGoodsContainer, mainID, ItemType.BaseGoods);
                   
                    Singleton<TipsManager>.Instance.openTipsByGoodsId(mainID, mainColorGoodsContainer);
                    int currentGoodsCount = Singleton<GoodsMode>.Instance.getGoodsCountInBag(mainID);
                    float rate = (goodsCount == 0 ? 0 : (currentGoodsCount / ((float)goodsCount)));
                    colorProgressBar.value = rate;
                    lblProgressValue.text = string.Format("{0}/{1}", currentGoodsCount, goodsCount);

                    // The shortage of the color material is what onColorClicked checks.
                    _isGoodsLuck3 = currentGoodsCount < goodsCount;
                    goodsIdLuck3 = mainID;

                    int effect = colorVo.effect - 100;

                    SysEquipVo equipmentVo = BaseDataMgr.instance.getEquipVo(currentStrenItemContainer.GoodsInfo.goodsId);

                    // When the equipment grade reaches the row's need_lvl, the tip shows the next
                    // color's bonus as effect - 100, e.g. 130 shows 30%. Otherwise it shows
                    // need_lvl - 1 as the requirement and grade - 1 as the current value.
                    if (colorVo.need_lvl <= equipmentVo.grade)
                    {
                        SysColorVo nextColorVo = BaseDataMgr.instance.getColorVo(pEquip.color + 1);
                        lblTipColor.text = LanguageManager.GetWord("AlchemyView_1500")+(nextColorVo.effect- 100)+"%";
                    }
                    else
                    {
                        lblTipColor.text = LanguageManager.GetWord("AlchemyView_1600") + (colorVo.need_lvl - 1) + LanguageManager.GetWord("AlchemyView_1700") + (equipmentVo.grade - 1) + LanguageManager.GetWord("AlchemyView_1800");
                    }

                    // Each attribute string holds the base value first and the per-level value
                    // second.
                    switch ((PropertyConst)eType)
                    {                        
                        case PropertyConst.att:
                            {
                                int[] attStr = item.EquipVo.att.GetStringToInt();
                                attBase = attStr[0];
                                attIndex = attStr[1];
                            }
                            break;
                        case PropertyConst.def:
                            {
                                int[] attStr = item.EquipVo.def.GetStringToInt();
                                attBase = attStr[0];
                                attIndex = attStr[1];
                            }
                            break;
                        case PropertyConst.hp:
                            {
                                int[] attStr = item.EquipVo.hp.GetStringToInt();
                                attBase = attStr[0];
                                attIndex = attStr[1];
                            }
                            break;
                    }
                    // Max-strength branch: strength is non-zero and equals max_stren, so the
                    // upgrade button replaces the strengthen buttons.
                    if (pEquip.stren != 0 && item.EquipVo.max_stren == pEquip.stren)//强化满级了，显示强化满级界面
                    {
                        btnCer.SetActive(false);
                        btnStren10.SetActive(false);
                        btnUpgrade.SetActive(true);
                        lblTipValue.text = LanguageManager.GetWord("AlchemyView_1900");

                        _isStrenMode = false;

                        // The material string gives a key and a list of pairs. The key is an
                        // equipment id whose definition supplies the next attribute values. Pairs
                        // 0 and 1 give the ids and counts shown in slots 1 and 2, so the list
                        // needs at least two pairs.
                        StringUtils.SingleKeyAndKeyPairArrayData sKPArrData = item.EquipVo.material.GetSingleKeyAndKeyPairArrayString();

                        uint disPlayUpgradeCostMaterialId1 = Convert.ToUInt32(sKPArrData.key);//当前需要的升级材料ID1
                        uint disPlayUpgradeCostMaterialId2 = Convert.ToUInt32(sKPArrData.kvList[0].Key);//当前需要的升级材料ID2(其他数量需求界面上并不显示)
                        material2Id = Convert.ToUInt32(sKPArrData.kvList[1].Key);
                        uint disPlayUpgradeCostMaterialCount1 = Convert.ToUInt32(sKPArrData.kvList[0].Value);//当前需要的升级材料数量1
                        material2Count = Convert.ToUInt32(sKPArrData.kvList[1].Value);
                        Singleton<ItemManager>.Instance.InitItem(material1Container, Convert.ToUInt32(disPlayUpgradeCostMaterialId2), ItemType.Equip);
                        Singleton<ItemManager>.Instance.InitItem(material2Container, Convert.ToUInt32(material2Id), ItemType.Equip);
                        Singleton<TipsManager>.Instance.openTipsByGoodsId(Convert.ToUInt32(disPlayUpgradeCostMaterialId2), material1Container);
                        Singleton<TipsManager>.Instance.openTipsByGoodsId(Convert.ToUInt32(material2Id), material2Container);
                        SysEquipVo itemDef2 = BaseDataMgr.instance.getEquipVo(disPlayUpgradeCostMaterialId1);
                        eType = StringUtils.GetStringToInt(itemDef2.stren_type)[0];

                        int nextAttBase = 0;
                        int nextAttIndex = 0;

                        switch ((PropertyConst)eType)
                        {
                            case PropertyConst.att:
                                {
                                    int[] attStr = itemDef2.att.GetStringToInt();
                                    nextAttBase = attStr[0];
                                    nextAttIndex = attStr[1];
                                }
                                break;
                            case PropertyConst.def:
                                {
                                    int[] attStr = itemDef2.def.GetStringToInt();
                                    nextAttBase = attStr[0];
                                    nextAttIndex = attStr[1];
                                }
                                break;
                            case PropertyConst.hp:
                                {
                                    int[] attStr = itemDef2.hp.GetStringToInt();
                                    nextAttBase = attStr[0];
                                    nextAttIndex = attStr[1];
                                }
                                break;
                        }
                        // The current value is (base + perLevel × strength) × effect factor, the
                        // next is the target's base × the same factor, and the label shows the
                        // gain. Base 100, per level 10, strength 5 and effect 120 give 180; a
                        // target base of 200 gives 240 and " + 60".
                        int attValue = (int)((attBase + attIndex * pEquip.stren) * getRate(colorVo.effect));
                        int nextAttValue = (int)(nextAttBase * getRate(colorVo.effect));
                        lblPropValue.text = string.Format("{0} {1} + {2}", typeName, attValue, nextAttValue - attValue);
                        lblMaterial1Count.text = string.Format("{0}/{1}", Singleton<GoodsMode>.Instance.getGoodsCountInBag(disPlayUpgradeCostMaterialId2), disPlayUpgradeCostMaterialCount1);
                        lblMaterial2Count.text = string.Format("{0}/{1}", Singleton<GoodsMode>.Instance.getGoodsCountInBag(material2Id), material2Count);


                        // Slot shortages turn the count red and set the flags and ids that
                        // doEquipStren checks in upgrade mode.
                        if (Singleton<GoodsMode>.Instance.getGoodsCountInBag(disPlayUpgradeCostMaterialId2) < disPlayUpgradeCostMaterialCount1)
                        {
                            _isGoodsLuck1 = true;
                            goodsIdLuck1 = disPlayUpgradeCostMaterialId2;
                            lblMaterial1Count.color = new Color(254f / 255f, 0, 0, 1);
                        }
                        else
                        {
                            _isGoodsLuck1 = false;
                            lblMaterial1Count.color = new Color(185 / 255f, 170 / 255f, 157 / 255f, 1);
                        }


                        if (Singleton<GoodsMode>.Instance.getGoodsCountInBag(material2Id) < material2Count)
                        {
                            _isGoodsLuck2 = true;
                            goodsIdLuck2 = material2Id;
                            lblMaterial2Count.color = new Color(254 / 255f, 0, 0, 1);
                        }
                        else
                        {
                            _isGoodsLuck2 = false;
                            lblMaterial2Count.color = new Color(185 / 255f, 170 / 255f, 157 / 255f, 1);
                        }
                    }
                    else//显示强化一次的界面
                    {
                        // stren is the next level, and it counts as full when it exceeds the row
                        // count of the strength table. For example, 50 rows and current strength
                        // 50 give 51, so the counts are hidden and only the current value is
                        // shown.
                        btnCer.SetActive(true);
                        btnStren10.SetActive(true);
                        btnUpgrade.SetActive(false);

                        _isStrenMode = true;
                        Dictionary<uint, object> equipStrenDef = BaseDataMgr.instance.GetDicByType<SysStrenthVo>();
                        int stren = pEquip.stren + 1;

                        _isFullAlchemyLevel = stren > equipStrenDef.Count;//是否达到强化最大等级

                        lblMaterial1Count.SetActive(!_isFullAlchemyLevel);
                        lblMaterial2Count.SetActive(!_isFullAlchemyLevel);

                        if (_isFullAlchemyLevel)
                        {
                            lblPropValue.text = string.Format("{0} {1}", typeName, (int)((attBase + attIndex * (stren-1)) * getRate(colorVo.effect) ));
                        }
                        else
                        {
                            // The next level's row supplies the base rate in the tip and the
                            // per-slot costs; slots 1 and 2 show the fixed goods ids used below.
                            SysStrenthVo nextstrenDef = BaseDataMgr.instance.GetDataById<SysStrenthVo>((uint)stren);//数据配置中的强化

                            _currentStenthVo = nextstrenDef;

                            lblTipValue.text = string.Format(LanguageManager.GetWord("AlchemyView_2000"), nextstrenDef.success / 100, currentSuccessRate);

                            //临时显示统一材料容器的ID,把数据也一起显示来了
                            //材料id默认100001(统一使用该ID None  /id数量不限)
                            Singleton<ItemManager>.Instance.InitItem(material1Container, 100001, ItemType.BaseGoods);
                            Singleton<ItemManager>.Instance.InitItem(material2Container, 900002, ItemType.BaseGoods);

                            Singleton<TipsManager>.Instance.openTipsByGoodsId(100001, material1Container);
                            Singleton<TipsManager>.Instance.openTipsByGoodsId(900002, material2Container);

                            int[] solid = nextstrenDef.solid.GetStringToInt();
                            int[] silver = nextstrenDef.silver.GetStringToInt();


                            //强化材料90001(强化水晶index-4[100001,0,0,0]/强化卷轴index-4[900002,0,0,0] /强化金币index-4[100,0,0,0]
                            int consumeSolid = solid[index];
                            // Costs are read at the position's index. The gold cost goes into
                            // currentGoldConsume for doEquipStren, and slot 2's label shows only
                            // that amount, not a bag count.
                            int consumeSilver = silver[index];
                            currentGoldConsume = consumeSilver;
                            // The current value uses stren - 1, the present level, and the preview
                            // adds one per-level step: per level 10 with effect 120 shows + 12.
                            lblPropValue.text = string.Format("{0} {1} + {2}", typeName, (int)((attBase + attIndex * (stren - 1)) * getRate(colorVo.effect)), (int)(attIndex * getRate(colorVo.effect)));
                            lblMaterial1Count.text = string.Format("{0}/{1}", Singleton<GoodsMode>.Instance.getGoodsCountInBag(100001), consumeSolid);
                            lblMaterial2Count.text = string.Format("{0}", consumeSilver);


                            // Only _isGoodsLuck1 is updated here because strengthen mode checks
                            // only slot 1; the gold label is colored against MeVo.instance.gold.
                            if (Singleton<GoodsMode>.Instance.getGoodsCountInBag(100001) < consumeSolid)
                            {
                                _isGoodsLuck1 = true;
                                lblMaterial1Count.color = new Color(254 / 255f, 0, 0, 1);
                            }
                            else
                            {
                                _isGoodsLuck1 = false;
                                lblMaterial1Count.color = new Color(185 / 255f, 170 / 255f, 157 / 255f, 1);
                            }

                            if (MeVo.instance.gold < consumeSilver)
                            {
                                lblMaterial2Count.color = new Color(254 / 255f, 0, 0, 1);
                            }
                            else
                            {
                                lblMaterial2Count.color = new Color(185 / 255f, 170 / 255f, 157 / 255f, 1);
                            }
                        }
                    }
                  
                    

                }
            }
        }
    }
}
