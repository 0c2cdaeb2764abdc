/*
 * Shows the dungeon map for one chapter and difficulty as a horizontal strip of three recycled
 * section pages (previous, current, next), together with difficulty tabs, chapter buttons, a star
 * progress bar and three star-reward boxes. show picks the difficulty and chapter, Init builds
 * data and UI once, and HandleAfterOpenView fills the strip and centres it after a short timer.
 * When UICenterOnChild finishes, onCenterFinish adopts the centred page as the selection, recycles
 * the outer pages and refreshes tabs, buttons, points and boxes. The dungeon tree is walked as
 * root list, chapter, copy type node, map ids, and 0 or uint.MaxValue mark a missing neighbour.
 */
using com.game.data;
using com.game.manager;
using com.game.module.effect;
using com.game.module.Guide;
using com.game.module.Guide.GuideLogic;
using com.game.module.main;
using com.game.module.Task;
using com.game.module.test;
using com.game.Public.Message;
using com.game.Public.UICommon;
using com.game.utils;
using com.game.vo;
using Com.Game.Module.Manager;
using UnityEngine;
using System;
using System.Collections.Generic;
namespace Com.Game.Module.Copy
{
    /// <summary>
    /// Selection lives in three fields: selectSectionId, selectCopyType and selectCopyTypeId. The
    /// copy type id is normally the chapter's list entry at the difficulty's index. After a drag,
    /// onCenterFinish reads it from the centred page instead.
    /// </summary>
    public class CopyPointView : BaseView<CopyPointView>
    {
        #region 引擎自动绑定的变量
        //关闭按钮
        private Button btn_close;
        //下一个章节
        private Button btn_next_city;
        //上一个章节
        private Button btn_up_city;
        //普通宝箱1
        public Button btn_box1;
        //普通宝箱2
        public Button btn_box2;
        //普通宝箱3
        public Button btn_box3;
        //输出路径点
        private Button btn_outputPoints;
        //进度条
        private UISlider starGetSlider;
        //选中的按钮
        private Button ckb_cur;
        //普通
        private Button ckb_PT;
        //精英
        public Button ckb_JY;
        //恐怖
        private Button ckb_KN;
        //滚动轴
        private UIScrollView scrollView;
        //网格
        private UIGrid grid;
        //中间的窗口
        private UIPanel middlePanel;
        //网格
        private UICenterOnChild gridCenter;
        //中间名称
        private UILabel worldName;
        //小路径点
        private GameObject basePointSmall;
        //大路径点
        private GameObject basePointBig;
        //章节容器
        private GameObject baseSectionUI;
        // 箭头
        private GameObject arrowsObj;
        // 副本向导按钮
        public Button GuideCopyButton;
        #endregion

        #region 自定义变量

        #region 章节数据

        /// <summary>
        /// Id of the copy type node whose map list is shown; grid pages are named after such ids,
        /// and centring compares against its string form.
        /// </summary>
        private uint selectCopyTypeId;//当前选择的副本类型ID；
        private CopyType selectCopyType;//当前选择的副本类型；
        /// <summary>
        /// Chapter id from the root list; it starts at 11 until show replaces it, and
        /// UpdateCopyInfoByCity replaces 0 with the first chapter.
        /// </summary>
        private uint selectSectionId = 11;//选中的章节；
        /// <summary>
        /// Chapter ids read from the root node's comma-separated list; their order defines which
        /// chapter is previous and which is next.
        /// </summary>
        private String[] sectionIdList;//章节列表；
        /// <summary>
        /// Goddess effect objects handed over by the Created callbacks; each is removed by name
        /// through EffectMgr when it is replaced or when the view closes.
        /// </summary>
        private GameObject actGoddnessAfterEffect;//活动女神特效
        private GameObject actGoddnessTipsEffect;//活动女神特效
        #endregion

        #region 领取奖的界面
        //全星奖励界面引用
        private GameObject allStarsReward;
        //确定按钮
        public Button btnOk;
        #endregion

        #region 向导
        //是否请求向导
        public bool needGuide;//引导
        #endregion

        #region 副本页
        private readonly int COPY_POINT_NUM_PER_GROUP
            = 6;
        //副本点深度集
        private int[] copyPointUiTypeArr;
        //副本点深度
        private readonly int NORMAL_COPY_POINT_DEPTH
            = 1019;
        //副本点灰色深度
        private readonly int GRAY_COPY_POINT_DEPTH
            = 1519;
        //宝物箱集
        private GameObject[] boxes;
        //副本列表列表
        private List<GameObject> gridChilds;
        //完成数量
        private int count = 0;
        //箭头指向物体
        private GameObject arrowsPointObj;
        //是否正在移动
        private bool isMoving = false;
        #endregion
        #endregion
        #region 构造析构
        public CopyPointView()
        {
        }
        #endregion

        #region 属性
        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.NoneLayer;
            }
        }
        #endregion

        #region 方法

        #region 打开的接口

        /// <summary>
        /// Opens on the chapter and difficulty that hold a given map id. The map's parent is a copy
        /// type node whose parent is the chapter, and the difficulty is taken from that node's
        /// position in the chapter's list.
        /// </summary>
        public void show(uint copyId)
        {
            //需要预处理数据
            this.selectCopyType = GetTypeByCopyId(copyId);
            this.selectSectionId = GetSectionByCopyId(copyId);
            OpenView();
        }

        /// <summary>
        /// Opens on a difficulty, Common by default. For Common with a current task map, the
        /// chapter holding that map is shown; otherwise the chapter comes from the player's
        /// progress in the chosen difficulty.
        /// </summary>
        public void show(CopyType copyType = CopyType.Common)
        {

            this.selectCopyType = copyType;
            if ((copyType == CopyType.Common) &&
                (Singleton<TaskModel>.Instance.TaskCopyMapId != 0)
                )
            {
                this.selectSectionId = GetSectionByCopyId(Singleton<TaskModel>.Instance.TaskCopyMapId);
            }
            else
            {
                this.selectSectionId = Singleton<CopyPointMode>.Instance.getSectionIdByProgress(selectCopyType);
            }

            OpenView();
        }

        #endregion

        #region 相关处理

        /// <summary>
        /// Runs once before the first open. initData comes first because grid building and chapter
        /// navigation later read sectionIdList and gridChilds.
        /// </summary>
        protected override void Init()
        {
            initData();
            initUI();
            InitLabelLanguage();
        }

        /*初始化数据*/
        private void initData()
        {
            // gridChilds will hold the three section pages that createSectionGrid creates and
            // resetGridItemsPos reorders.
            gridChilds = new List<GameObject>();
            // Node 0 is the root of the dungeon tree; its list gives every chapter id in display
            // order.
            this.sectionIdList = com.game.utils.StringUtils.GetValueListFromString(BaseDataMgr.instance.GetSysDungeonTree(0).list, ',');
        }
        /// <summary>
        /// Fills both the background and the highlight label of each difficulty tab, because
        /// UpdateCopyInfoByCity shows one or the other.
        /// </summary>
        private void InitLabelLanguage()
        {
            this.FindInChild<UILabel>("panelTop/buttons/btn_pt/background/label").text =
               LanguageManager.GetWord("CopyPointView.partOne");

            this.FindInChild<UILabel>("panelTop/buttons/btn_pt/hightlight/label").text =
                LanguageManager.GetWord("CopyPointView.partOne");

            this.FindInChild<UILabel>("panelTop/buttons/btn_jy/background/label").text =
                LanguageManager.GetWord("CopyPointView.partTwo");

            this.FindInChild<UILabel>("panelTop/buttons/btn_jy/hightlight/label").text =
                LanguageManager.GetWord("CopyPointView.partTwo");

            this.FindInChild<UILabel>("panelTop/buttons/btn_kn/background/label").text =
                LanguageManager.GetWord("CopyPointView.partThree");

            this.FindInChild<UILabel>("panelTop/buttons/btn_kn/hightlight/label").text =
                LanguageManager.GetWord("CopyPointView.partThree");
        }
        /*初始化UI*/
        private void initUI()
        {
            // The guide arrow bobs with a looping ping-pong tween on its sprite child and stays
            // hidden until startArrows finds a target point.
            arrowsObj = FindChild("panelMiddle/zhiyin");
            TweenPosition _tweener = TweenPosition.Begin(NGUITools.FindChild(arrowsObj, "sprite"), 0.5f, new Vector3(0, 40, 0));
            _tweener.method = UITweener.Method.EaseInOut;
            _tweener.style = UITweener.Style.PingPong;
            arrowsObj.SetActive(false);

            // The reward preview popup stays hidden until onBoxClick fills it.
            allStarsReward = FindChild("AllStarsRewardView");
            allStarsReward.SetActive(false);

            this.btn_close = this.FindInChild<Button>("panelTop/btn_close");
            this.btn_next_city = this.FindInChild<Button>("panelTop/btn_next");
            // Chapter buttons start hidden; UpdateCitySwitchingButton sets their visibility after
            // each centring.
            btn_next_city.SetActive(false);
            this.btn_up_city = this.FindInChild<Button>("panelTop/btn_prev");
            btn_up_city.SetActive(false);
            this.worldName = this.FindInChild<UILabel>("panelTop/section/name");
            this.worldName.text = string.Empty;
            this.ckb_PT = this.FindInChild<Button>("panelTop/buttons/btn_pt");
            this.ckb_JY = this.FindInChild<Button>("panelTop/buttons/btn_jy");
            this.ckb_KN = this.FindInChild<Button>("panelTop/buttons/btn_kn");
            this.btn_box1 = this.FindInChild<Button>("panelTop/jiangli/box/1");
            this.btn_box2 = this.FindInChild<Button>("panelTop/jiangli/box/2");
            this.btn_box3 = this.FindInChild<Button>("panelTop/jiangli/box/3");
            this.starGetSlider = this.FindInChild<UISlider>("panelTop/jiangli/exp");
            this.scrollView = this.FindInChild<UIScrollView>("panelMiddle");
            this.middlePanel = this.FindInChild<UIPanel>("panelMiddle");
            this.grid = this.FindInChild<UIGrid>("panelMiddle/grid");
            this.gridCenter = grid.GetComponent<UICenterOnChild>();
            // boxes keeps the three box objects in order, so index i belongs to reward phase i+1,
            // matching the box names 1 to 3 that onBoxClick and loadBoxEffect parse.
            GameObject box1 = NGUITools.FindChild(this.gameObject, "panelTop/jiangli/box/" + (1));
            GameObject box2 = NGUITools.FindChild(this.gameObject, "panelTop/jiangli/box/" + (2));
            GameObject box3 = NGUITools.FindChild(this.gameObject, "panelTop/jiangli/box/" + (3));
            this.boxes = new GameObject[] { box1, box2, box3 };

            // Hidden debug button that passes the centred page to CopyPointTestClass.OutputPoints.
            btn_outputPoints = NGUITools.FindInChild<Button>(this.gameObject, "panelTop/OutputPoints");
            btn_outputPoints.SetActive(false);
            btn_outputPoints.onClick = (GameObject go) =>
            {
                CopyPointTestClass.OutputPoints(this.gridCenter.centeredObject);
            };

            // The small and big point templates get the monster head atlas once here, so every
            // point cloned from them in setSectionUIDetails uses it.
            this.basePointSmall = this.FindChild("other/small");
            NGUITools.FindInChild<UISprite>(this.basePointSmall, "icon").atlas = Singleton<AtlasManager>.Instance.GetAtlas("MonsterHeadAtlas");

            this.basePointBig = this.FindChild("other/big");
            NGUITools.FindInChild<UISprite>(this.basePointBig, "icon").atlas = Singleton<AtlasManager>.Instance.GetAtlas("MonsterHeadAtlas");
            this.basePointBig = this.FindChild("other/big");
            this.baseSectionUI = this.FindChild("other/gridItem");
            // 按钮注册

            this.btn_close.onClick = this.CloseOnClick;
            // All three boxes share onBoxClick, which tells them apart by object name.
            this.btn_next_city.onClick = this.NextCityOnClick;
            this.btn_up_city.onClick = this.UpCityOnClick;
            this.ckb_PT.onClick = this.CommonCopyChoose;
            this.ckb_JY.onClick = this.HardCopyChoose;
            this.ckb_KN.onClick = this.DeathCopyChoose;
            this.btn_box1.onClick = this.onBoxClick;
            this.btn_box2.onClick = this.onBoxClick;
            this.btn_box3.onClick = this.onBoxClick;
        }

        #endregion

        #region 监听处理

        /// <summary>
        /// Subscribes to model updates; CancelUpdateHandler removes the same two handlers, so the
        /// two lists must change together.
        /// </summary>
        override public void RegisterUpdateHandler()
        {
            // 监听数据变化
            Singleton<CopyPointMode>.Instance.dataUpdated += this.UpdateCopyView;
            Singleton<CopyMode>.Instance.dataUpdated += this.UpdataAllstarsReward;
        }
        override public void CancelUpdateHandler()
        {
            // 监听数据变化
            Singleton<CopyPointMode>.Instance.dataUpdated -= this.UpdateCopyView;
            Singleton<CopyMode>.Instance.dataUpdated -= this.UpdataAllstarsReward;
        }

        /// <summary>
        /// The panel is made almost invisible while the strip is prepared, and func restores full
        /// alpha after a 0.01 second vp_Timer delay.
        /// </summary>
        protected override void HandleAfterOpenView()
        {
            base.HandleAfterOpenView();
            gameObject.GetComponent<UIPanel>().alpha = 0.01f;
            // The pages are rebuilt only when the copy type id differs from the one left by the
            // previous open, so reopening on the same page reuses the existing pages.
            uint openId = selectCopyTypeId;
            this.selectCopyTypeId = getIdBySectionAndCopyType(selectSectionId, selectCopyType);
            if (openId != this.selectCopyTypeId)
            {
                createSectionGrid(selectCopyType);
                grid.Reposition();
            }
            vp_Timer.In(0.01f, func);
        }

        /// <summary>
        /// Installs the centring callbacks before the jump, so they are in place when the centring
        /// started by moveSectionOnCanterImmediate ends, then shows the panel.
        /// </summary>
        private void func()
        {
            this.gridCenter.onCenterFinish = this.onCenterFinish;
            this.gridCenter.onFinished = this.startArrows;
            moveSectionOnCanterImmediate();
            this.gameObject.GetComponent<UIPanel>().alpha = 1;
        }

        /// <summary>
        /// The centring callbacks are cleared first, so a spring that ends after closing does not
        /// touch this view. Then the role lock on the bottom-left view is released and any goddess
        /// effects are removed.
        /// </summary>
        protected override void HandleBeforeCloseView()
        {
            gridCenter.onCenterFinish = null;
            gridCenter.onFinished = null;
            base.HandleBeforeCloseView();
            Singleton<MainBottomLeftView>.Instance.RoleLocked = false;

            if (actGoddnessTipsEffect != null)
            {
                EffectMgr.Instance.RemoveEffect(actGoddnessTipsEffect.name, true);
            }

            if (actGoddnessAfterEffect != null)
            {
                EffectMgr.Instance.RemoveEffect(actGoddnessAfterEffect.name, true);
            }
        }
        #endregion

        #region 数据处理

        //更新的副本信息
        private void UpdateCopyView(object sender, int code)
        {
            if (code == Singleton<CopyPointMode>.Instance.UPDATE_COPYS_INFO)
            {
            }
        }
        /// <summary>
        /// Refreshes boxes and progress only when the reward update belongs to the copy type
        /// currently shown.
        /// </summary>
        private void UpdataAllstarsReward(object sender, int code)
        {
            if (code == Singleton<CopyMode>.Instance.UPDATE_ALLSTARS_REWARD && selectCopyTypeId == Singleton<CopyMode>.Instance.RewardGroupid)
            {
                UpdateStarAwards();
            }
        }
        #endregion

        /// <summary>
        /// Returns Common for map id 0 without touching the tree. Otherwise the index of the map's
        /// copy type node in its chapter's list becomes the CopyType, e.g. index 1 gives the
        /// CopyType whose value is 1. If the node is not found, Common is kept.
        /// </summary>
        private CopyType GetTypeByCopyId(uint copyId)
        {
            CopyType type = CopyType.Common;
            if (copyId == 0)
            {
                return type;
            }
            uint sectionTypeId = (uint)BaseDataMgr.instance.GetSysDungeonTree(copyId).parentId;
            uint citySectionId = (uint)BaseDataMgr.instance.GetSysDungeonTree(sectionTypeId).parentId;
            string[] values = com.game.utils.StringUtils.GetValueListFromString(BaseDataMgr.instance.GetSysDungeonTree(citySectionId).list, ',');
            for (int i = 0; i < values.Length; ++i)
            {
                if (values[i] == sectionTypeId.ToString())
                {
                    type = (CopyType)(byte)i;
                    break;
                }
            }
            return type;
        }

        /// <summary>
        /// Climbs two levels: from the map id to its copy type node, then to that node's chapter.
        /// </summary>
        private uint GetSectionByCopyId(uint copyId)
        {
            return (uint)BaseDataMgr.instance.GetSysDungeonTree((uint)BaseDataMgr.instance.GetSysDungeonTree(copyId).parentId).parentId;
        }

        //更新界面
        private void UpdateCopyInfoByCity(CopyType copyType)
        {
            // A chapter id of 0 falls back to the first chapter in the root list.
            if (selectSectionId == 0)
            {
                selectSectionId = uint.Parse(sectionIdList[0]);
            }
            worldName.text = BaseDataMgr.instance.GetSysDungeonTree(selectSectionId).name;
            // ckb_cur records the active tab so the tab handlers can ignore clicks on it. Each
            // branch shows the highlight of one tab and the backgrounds of the other two.
            switch (copyType)
            {
                case CopyType.Common:
                    ckb_cur = ckb_PT;
                    NGUITools.SetActive(ckb_PT.highLight, true);
                    NGUITools.SetActive(ckb_PT.background, false);
                    NGUITools.SetActive(ckb_JY.highLight, false);
                    NGUITools.SetActive(ckb_JY.background, true);
                    NGUITools.SetActive(ckb_KN.highLight, false);
                    NGUITools.SetActive(ckb_KN.background, true);
                    break;
                case CopyType.Elite:
                    ckb_cur = ckb_JY;
                    NGUITools.SetActive(ckb_PT.highLight, false);
                    NGUITools.SetActive(ckb_PT.background, true);
                    NGUITools.SetActive(ckb_JY.highLight, true);
                    NGUITools.SetActive(ckb_JY.background, false);
                    NGUITools.SetActive(ckb_KN.highLight, false);
                    NGUITools.SetActive(ckb_KN.background, true);
                    break;
                case CopyType.Hard:
                    ckb_cur = ckb_KN;
                    NGUITools.SetActive(ckb_PT.highLight, false);
                    NGUITools.SetActive(ckb_PT.background, true);
                    NGUITools.SetActive(ckb_JY.highLight, false);
                    NGUITools.SetActive(ckb_JY.background, true);
                    NGUITools.SetActive(ckb_KN.highLight, true);
                    NGUITools.SetActive(ckb_KN.background, false);
                    break;
            }

            // After the tabs come the chapter buttons, the tab availability, the map points and
            // the reward boxes, all for the selected copy type.
            UpdateCitySwitchingButton();
            UpdateStageSwitchingButton();

            UpdateCopyPoints();
            UpdateStarAwards();
        }

        //更新切换按钮
        private void UpdateCitySwitchingButton()
        {
            // Shows the previous-chapter button only when a previous chapter with this difficulty
            // exists, and shows or hides the pages named at or below that chapter's copy type id
            // to match.
            List<GameObject> children = NGUITools.GetChildren(grid.gameObject);
            bool isShow;
            uint sectionId = getPrevSectionId();
            uint copyId = getIdBySectionAndCopyType(sectionId, selectCopyType);

            // 0 from getPrevSectionId means the current chapter is the first; 0 from
            // getIdBySectionAndCopyType means that chapter has no entry for this difficulty.
            if (sectionId == 0 || copyId == 0)
            {
                isShow = false;
            }
            else
            {
                isShow = true;
            }
            btn_up_city.SetActive(isShow);

            for (int i = 0; i < children.Count; ++i)
            {
                // Page names are copy type ids; a page named 0 is an empty neighbour slot and is
                // skipped.
                if (children[i].name != "0" && uint.Parse(children[i].name) <= copyId)
                {
                    (children[i] as GameObject).SetActive(isShow);
                }
            }

            sectionId = getNextSectionId();
            copyId = getIdBySectionAndCopyType(sectionId, selectCopyType);

            // uint.MaxValue from getNextSectionId means the current chapter is the last one.
            if (sectionId == uint.MaxValue || copyId == 0)
            {
                isShow = false;
            }
            else if (Singleton<CopyPointMode>.Instance.sectionAllCopyClear(selectSectionId, selectCopyType))
            {
                isShow = true;
                // The next chapter is reachable only when every map of this chapter and difficulty
                // is cleared; its page is then activated so the strip can move onto it.
                NGUITools.FindChild(grid.gameObject, copyId.ToString()).SetActive(true);
            }
            else
            {
                isShow = false;
                // Otherwise every page at or beyond the next chapter's copy type id is hidden, so
                // the strip shows nothing past the current chapter.
                children = NGUITools.GetChildren(grid.gameObject);
                for (int i = 0; i < children.Count; ++i)
                {
                    if (uint.Parse(children[i].name) >= copyId)
                    {
                        children[i].SetActive(false);
                    }
                }
            }
            btn_next_city.SetActive(isShow);
        }

        //更新副本切换按钮   
        private void UpdateStageSwitchingButton()
        {
            // The Elite and Hard tabs are shown only while CopyPointMode reports them open.
            ckb_JY.SetActive(Singleton<CopyPointMode>.Instance.CopyEliteIsOpen());
            ckb_KN.SetActive(Singleton<CopyPointMode>.Instance.CopyHardIsOpen());
        }
        //UI的真假灰色隐藏
        private void SetUIToggleState(UIToggle stageButton, bool state)
        {
            // Enabled buttons get a working collider and the normal shader at depth 1019; disabled
            // ones lose the collider and get the gray shader at depth 1519.
            if (state)
            {
                stageButton.GetComponent<BoxCollider>().enabled = true;
                UIUtils.ChangeNormalShader(stageButton.FindInChild<UISprite>("background"), NORMAL_COPY_POINT_DEPTH);
            }
            else
            {
                stageButton.GetComponent<BoxCollider>().enabled = false;
                UIUtils.ChangeGrayShader(stageButton.FindInChild<UISprite>("background"), GRAY_COPY_POINT_DEPTH);
            }
        }

        //更新途径的点的信息
        private void UpdateCopyPoints()
        {
            // Binds the point objects of the current page to map ids, then sets stars, locks, the
            // arrow target and the guide buttons.
            uint openId = 0;
            arrowsPointObj = null;
            // points lists the map ids of the selected copy type in order.
            string[] points = com.game.utils.StringUtils.GetValueListFromString(BaseDataMgr.instance.GetSysDungeonTree(selectCopyTypeId).list, ',');
            SysMapVo vo;
            // The page is found by its name, the copy type id, so createSectionGrid or
            // resetGridItemsPos must already have named and filled it.
            GameObject tmpSection = NGUITools.FindChild(grid.gameObject, selectCopyTypeId.ToString());
            List<GameObject> tmpPoints = NGUITools.GetChildren(NGUITools.FindChild(tmpSection, "pointContianer"));
            List<GameObject> oPoints = new List<GameObject>();
            int i;
            int j = 0;
            // For Common every slot holds a map: slot i is renamed to map id points[i], which
            // CopyPointOnClick parses back.
            if (selectCopyType == CopyType.Common)
            {
                oPoints = tmpPoints;
                for (i = 0; i < tmpPoints.Count; ++i)
                {
                    tmpPoints[i].gameObject.name = points[i];
                    tmpPoints[i].gameObject.SetActive(true);
                    tmpPoints[i].GetComponent<Button>().onClick = CopyPointOnClick;

                    vo = BaseDataMgr.instance.GetMapVo(uint.Parse(points[i]));
                    NGUITools.FindInChild<UILabel>(tmpPoints[i], "lvName").text = (vo.name.RightString('·'));
                    NGUITools.FindInChild<UISprite>(tmpPoints[i], "icon").spriteName =

    BaseDataMgr.instance.getSysMonsterVo(uint.Parse(BaseDataMgr.instance.GetSysDungeonTree(uint.Parse(points[i])).icon)).icon.ToString();
                    tmpPoints[i].SetActive(true);
                }

            }
            else
            {
                // For other difficulties only slots whose layout type is non-zero hold maps. With
                // layout types 0,1,0,1 the maps go to slots 1 and 3, while slots 0 and 2 are
                // blanked, disabled and hidden.
                for (i = 0; i < tmpPoints.Count; ++i)
                {
                    if (copyPointUiTypeArr[i] == 0)
                    {
                        NGUITools.FindInChild<UILabel>(tmpPoints[i], "lvName").text = string.Empty;
                        NGUITools.FindInChild<UISprite>(tmpPoints[i], "icon").spriteName = string.Empty;
                        NGUITools.SetButtonEnabled(tmpPoints[i].GetComponent<Button>(), false);
                        NGUITools.SetSpriteGray(NGUITools.FindInChild<UISprite>(tmpPoints[i], "suo"), true);
                        NGUITools.FindChild(tmpPoints[i], "star").SetActive(false);
                        tmpPoints[i].SetActive(false);
                    }
                    else
                    {
                        // j advances only on map slots, so points[j] is always the next map not
                        // yet placed.
                        tmpPoints[i].gameObject.name = points[j];
                        vo = BaseDataMgr.instance.GetMapVo(uint.Parse(points[j]));
                        NGUITools.FindInChild<UILabel>(tmpPoints[i], "lvName").text = (vo.name.RightString('·'));
                        NGUITools.FindInChild<UISprite>(tmpPoints[i], "icon").spriteName =

                            BaseDataMgr.instance.getSysMonsterVo(uint.Parse(BaseDataMgr.instance.GetSysDungeonTree(uint.Parse(points[j])).icon)).icon.ToString();
                        tmpPoints[i].GetComponent<Button>().onClick = CopyPointOnClick;

                        tmpPoints[i].SetActive(true);
                        // oPoints keeps only the slots holding maps, in map order, so oPoints[i]
                        // pairs with points[i] in the loop below.
                        oPoints.Add(tmpPoints[i]);
                        j++;
                    }
                }
            }
            guideButton = null;
            // guideButton is the third slot, set only when the page has more than two slots.
            if (tmpPoints.Count > 2)
            {
                guideButton = tmpPoints[2].GetComponent<Button>();
            }


            // start is the preferred arrow target: the selected copy point when the copy was
            // opened by id, otherwise the current task map. It is used only if that map is open.
            uint start = 0;


            if (Singleton<CopyMode>.Instance.openCopyById)
            {
                start = Singleton<CopyPointMode>.Instance.selectedCopyPoint;
            }
            else if (Singleton<TaskModel>.Instance.TaskCopyMapId != 0)
            {
                start = Singleton<TaskModel>.Instance.TaskCopyMapId;
            }

            if (start != 0 && Singleton<CopyPointMode>.Instance.IsOpendCopy(start))
            {
                openId = start;
            }

            int temp = 0;
            needGuide = false;

            // For each map, star n is shown while the star count reaches n, e.g. 2 stars shows
            // star/1 and star/2 and hides star/3.
            for (i = 0; i < points.Length; ++i)
            {
                temp = Singleton<CopyPointMode>.Instance.GetStarNum(uint.Parse(points[i]));
                for (j = 1; j <= 3; ++j)
                {
                    NGUITools.FindChild(oPoints[i], "star/" + j).SetActive(temp >= j);
                }
                uint tmpMapId = Singleton<TaskModel>.Instance.TaskCopyMapId;
                // Open maps show their icon and hide the lock; locked maps do the reverse.
                if (Singleton<CopyPointMode>.Instance.IsOpendCopy(uint.Parse(points[i])))
                {
                    NGUITools.FindChild(oPoints[i], "icon").SetActive(true);
                    NGUITools.FindChild(oPoints[i], "suo").SetActive(false);

                    // Without a preferred target, the arrow goes to the first open map with no
                    // stars, but only while a task map is set.
                    if (openId == 0 && Singleton<TaskModel>.Instance.TaskCopyMapId != 0 && temp <= 0)
                    {
                        openId = uint.Parse(points[i]);
                    }
                    // The point holding openId becomes the target that startArrows moves the arrow
                    // to.
                    if (openId != 0 && openId == uint.Parse(points[i]))
                    {
                        arrowsPointObj = oPoints[i];
                    }
                    // While the task map id is at most 20012 and no guide is showing, the open
                    // point of the task map becomes GuideCopyButton and needGuide is raised.
                    if (tmpMapId <= 20012 && uint.Parse(points[i]) == tmpMapId && !Singleton<GuideModel>.Instance.IsShowGuide)
                    {
                        GuideCopyButton = oPoints[i].GetComponent<Button>();
                        needGuide = true;
                    }
                }
                else
                {
                    NGUITools.FindChild(oPoints[i], "icon").SetActive(false);
                    NGUITools.FindChild(oPoints[i], "suo").SetActive(true);
                }
                // For copy type id 91, the TEAMCOPY guide starts once the first reward box reaches
                // Enough. The check sits inside the map loop, so it runs once per map.
                if (selectCopyTypeId == 91)
                {
                    List<CopyBoxAwardStatus> status = Singleton<CopyPointMode>.Instance.getStarAwardStatusList(selectCopyTypeId);
                    //由于只能判断到通关，组队副本需要领取奖励才判断完成，采用新建隐藏引导按钮方法
                    if (status[0] == CopyBoxAwardStatus.Enough)
                    {
                        GuideManager.Instance.CurrentGuideType = GuideType.TEAMCOPY;
                        GuideBase logic = GuideManager.Instance.GetGuideLogic(GuideType.TEAMCOPY);
                        logic.BeginGuide();
                    }
                }
            }
        }

        //开始箭头
        private void startArrows()
        {
            // Runs when the centring animation finishes. It shows the arrow over the target point
            // found by UpdateCopyPoints or hides it, then calls any pending updateCallback once
            // and clears it.
            if (arrowsPointObj != null)
            {
                arrowsObj.transform.position = arrowsPointObj.transform.TransformPoint(arrowsPointObj.transform.position);
                arrowsObj.SetActive(true);
            }
            else
            {
                arrowsObj.SetActive(false);
            }

            if (updateCallback != null)
            {
                updateCallback();
                updateCallback = null;
            }
        }

        //排序副本
        private int SortCopyPoint(GameObject left, GameObject right)
        {
            // Orders objects by their names read as integers; a name that does not parse counts as
            // 0.
            int tmpLeft;
            int.TryParse(left.name, out tmpLeft);
            int tmpRight;
            int.TryParse(right.name, out tmpRight);
            if (tmpLeft > tmpRight)
            {
                return 1;
            }
            else if (tmpLeft < tmpRight)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        //更新星星奖励
        public void UpdateStarAwards()
        {
            // While the copy detail view is open, the box effects are hidden and nothing else is
            // refreshed.
            if (Singleton<CopyDetailView>.Instance.IsOpened)
            {
                for (int i = 1; i <= 3; i++)
                {
                    GameObject effect = NGUITools.FindChild(boxes[i - 1], "30018");
                    if (effect != null)
                    {
                        effect.SetActive(false);
                    }
                }
                return;
            }
            // The fill is stars earned over three stars per map, e.g. 15 stars on a list of 9 maps
            // gives 15 / 27, about 0.56.
            this.starGetSlider.value = Singleton<CopyPointMode>.Instance.getSectionTotalStars(selectCopyTypeId) / ((
                StringUtils.GetValueListFromString(BaseDataMgr.instance.GetSysDungeonTree(selectCopyTypeId).list, ',').Length
                * 3) * 1.0f);
            List<CopyBoxAwardStatus> arr =
                Singleton<CopyPointMode>.Instance.getStarAwardStatusList(selectCopyTypeId);
            // Statuses are applied to the boxes in order, so the list can hold at most three
            // entries.
            for (int i = 1; i <= arr.Count; i++)
            {
                setBoxStatus(boxes[i - 1], arr[i - 1]);
            }
        }

        //设置宝箱状态
        private void setBoxStatus(GameObject box,
            CopyBoxAwardStatus status = CopyBoxAwardStatus.NotEnough)
        {
            // The open-box highlight is shown only for Get, and the background takes the opposite
            // state.
            UISprite background = NGUITools.FindInChild<UISprite>(box, "background");
            UISprite boxTop = NGUITools.FindInChild<UISprite>(box, "hightlight");
            NGUITools.SetActive(boxTop, status == CopyBoxAwardStatus.Get);
            NGUITools.SetActive(background, !boxTop.gameObject.activeSelf);
            // The glow lives as a box child named 30018. For Enough it is reused or loaded; for
            // any other status an existing one is hidden.
            GameObject effect = NGUITools.FindChild(box, "30018".ToString());
            if (status == CopyBoxAwardStatus.Enough)
            {
                if (effect != null)
                {
                    effect.SetActive(true);
                    NGUITools.SetLayer(effect, LayerMask.NameToLayer("TopUI"));
                }
                else
                {
                    loadBoxEffect(box);
                }
            }
            else if (effect != null)
            {
                effect.SetActive(false);
            }
        }

        //加载宝箱特效
        private void loadBoxEffect(GameObject box)
        {
            // The glow loads asynchronously, so the box status may change before it arrives.
            string url = UrlUtils.GetUIEffectUrl("30018");
            AssetManager.Instance.LoadAsset<GameObject>(url, (GameObject effectObj) =>
            {
                if (effectObj != null)
                {
                    // The loaded asset is cloned and placed under the box at its origin with unit
                    // scale. Each particle system's start size and speed are halved, and the layer
                    // is set to TopUI.
                    effectObj = GameObject.Instantiate(effectObj) as GameObject;
                    CommonEffectControler.DoGameObject(effectObj, url);
                    effectObj.name = "30018";
                    effectObj.transform.parent = box.transform;
                    effectObj.transform.localScale = Vector3.one;
                    effectObj.transform.localPosition = Vector3.zero;
                    ParticleSystem[] children = effectObj.GetComponentsInChildren<ParticleSystem>(true);
                    foreach (ParticleSystem child in children)
                    {
                        child.startSize = child.startSize / 2;
                        child.startSpeed = child.startSpeed / 2;
                    }
                    NGUITools.SetLayer(effectObj, LayerMask.NameToLayer("TopUI"));
                }
                // The status is read again after loading, with the parent box name (1 to 3) as the
                // phase, so a box claimed in the meantime does not glow.
                List<CopyBoxAwardStatus> arr =
                    Singleton<CopyPointMode>.Instance.getStarAwardStatusList(selectCopyTypeId);
                effectObj.SetActive(
                    arr[int.Parse(effectObj.transform.parent.name) - 1] == CopyBoxAwardStatus.Enough
                    ? true : false);
            }, null, true, true);
        }
        #region 加载活动女神特效
        /// <summary>
        /// Keeps one after effect: the previous one is removed through EffectMgr by name before the
        /// new object is stored.
        /// </summary>
        private void ActGoddnessAfterCreated(GameObject go)
        {
            if (actGoddnessAfterEffect != null)
            {
                EffectMgr.Instance.RemoveEffect(actGoddnessAfterEffect.name, true);
            }

            actGoddnessAfterEffect = go;
        }

        /// <summary>
        /// Keeps one tips effect, removing the previous one by name before storing the new object.
        /// </summary>
        private void ActGoddnessTipsCreated(GameObject go)
        {
            if (actGoddnessTipsEffect != null)
            {
                EffectMgr.Instance.RemoveEffect(actGoddnessTipsEffect.name, true);
            }

            actGoddnessTipsEffect = go;
        }

        #endregion

        #region 监听事件处理

        //地图点的关闭按钮
        private void CloseOnClick(GameObject go)
        {
            // Closing goes through CopyView, then sets HitMapPoint on the bottom-left view.
            Singleton<CopyView>.Instance.CloseView();
            Singleton<MainBottomLeftView>.Instance.HitMapPoint = true;
        }

        //地图上宝箱的点击
        private void onBoxClick(GameObject go)
        {
            // Box names 1 to 3 are the reward phases, while the status list starts at 0, so phase
            // 2 reads arr[1].
            int phase = int.Parse(go.name);
            List<CopyBoxAwardStatus> arr =
                Singleton<CopyPointMode>.Instance.getStarAwardStatusList(selectCopyTypeId);
            // A claimed box does nothing and a claimable one sends the claim at once; any other
            // status opens the preview popup.
            if (CopyBoxAwardStatus.Get == arr[phase - 1])
            {
                return;
            }
            else if (CopyBoxAwardStatus.Enough == arr[phase - 1])
            {
                Singleton<CopyMode>.Instance.ApplyGetAllstarsReward(selectCopyTypeId, (byte)phase);
            }
            else
            {

                // Item icons from an earlier preview are destroyed before the new ones are added.
                GameObject item = NGUITools.FindChild(allStarsReward, "item");
                for (int i = 0; i < item.transform.childCount; i++)
                {
                    GameObject.Destroy(item.transform.GetChild(i).gameObject);
                }
                StringUtils.SingleKeyAndKeyPairArrayData nowArr =
                    Singleton<CopyPointMode>.Instance.getStarRewradInfo(selectCopyTypeId, phase - 1);
                List<KeyValuePair<string, string>> items = nowArr.kvList;
                int count = items.Count;
                // Items are centred on x = 0 and spaced 100 apart: with 3 items pos starts at
                // -100, and they land at -100, 0 and 100.
                float pos = -(count - 1) * 50;

                for (int i = 0; i < count; ++i)
                {
                    // Each reward becomes a new child with an ItemContainer that shows the goods
                    // id from the pair's key and the count from its value.
                    ItemContainer container = NGUITools.AddMissingComponent<ItemContainer>(
                        NGUITools.AddChild(item));
                    container.initContainer();
                    container.setGoods(uint.Parse(items[i].Key));
                    container.setItemCount(uint.Parse(items[i].Value));
                    container.updateGoodsSprite();
                    container.gameObject.transform.localPosition
                        = new Vector3(pos, 0, 0);
                    pos += 100;
                }
                UILabel status = NGUITools.FindInChild<UILabel>(allStarsReward, "status");
                UILabel name = NGUITools.FindInChild<UILabel>(allStarsReward, "name");
                btnOk = NGUITools.FindInChild<Button>(allStarsReward, "bg/btn_ok");
                UILabel btnOkTitle = NGUITools.FindInChild<UILabel>(allStarsReward, "bg/btn_ok/label");
                // The popup title puts the reward key into a localized text.
                name.text = string.Format(LanguageManager.GetWord("CopyPointView_100"), nowArr.key);
                NGUITools.SetActive(name, true);
                // The OK button claims the reward when the status is Enough; otherwise it shows
                // other texts and has no click handler.
                if (arr[phase - 1] == CopyBoxAwardStatus.Enough)
                {
                    btnOkTitle.text = LanguageManager.GetWord("CopyPointView_200");
                    status.text = LanguageManager.GetWord("CopyPointView_300");
                    btnOk.onClick = (GameObject obj1) =>
                    {
                        Singleton<CopyMode>.Instance.ApplyGetAllstarsReward(selectCopyTypeId, (byte)phase);
                    };
                }
                else
                {
                    btnOkTitle.text = LanguageManager.GetWord("CopyPointView_400");
                    status.text = LanguageManager.GetWord("CopyPointView_500");
                    btnOk.onClick = null;
                }
                allStarsReward.SetActive(true);

                // Any pending updateCallback is run once and cleared after the popup appears.
                if (updateCallback != null)
                {
                    updateCallback();
                    updateCallback = null;
                }
            }
        }
        //获取下一个章节
        private uint getNextSectionId()
        {
            // On the last chapter this returns uint.MaxValue as the sentinel for no next chapter.
            int sub = GetSectionSub(selectSectionId);
            if (sub == sectionIdList.Length - 1)
            {
                return uint.MaxValue;
            }
            else
            {
                return uint.Parse(sectionIdList[sub + 1]);
            }
        }
        //获取上一个章节
        private uint getPrevSectionId()
        {
            // On the first chapter this returns 0 as the sentinel for no previous chapter.
            int sub = GetSectionSub(selectSectionId);
            if (sub == 0)
            {
                return 0;
            }
            else
            {
                return uint.Parse(sectionIdList[sub - 1]);
            }
        }

        //获取当前项的地址
        private int GetSectionSub(uint worldId)
        {
            // Returns the chapter's index, or 0 when it is not in the list, so an unknown chapter
            // counts as the first.
            int sub = 0;
            for (int i = 0; i < sectionIdList.Length; ++i)
            {
                if (uint.Parse(sectionIdList[i]) == worldId)
                {
                    sub = i;
                    break;
                }
            }
            return sub;
        }

        //下一个城市的点击
        private void NextCityOnClick(GameObject go)
        {
            // The selection changes only when a next chapter with this difficulty exists; the
            // strip then animates to it and onCenterFinish refreshes the page.
            uint section = getNextSectionId();
            uint copyId = getIdBySectionAndCopyType(section, selectCopyType);
            if (section == uint.MaxValue || copyId == 0)
            {
                return;
            }
            selectSectionId = section;
            selectCopyTypeId = copyId;
            moveSectionOnCenter();
        }
        //上一个城市的点击
        private void UpCityOnClick(GameObject go)
        {
            // Same as the next-chapter click, but it stops when there is no previous chapter or
            // that chapter lacks this difficulty.
            uint section = getPrevSectionId();
            uint copyId = getIdBySectionAndCopyType(section, selectCopyType);
            if (section == 0 || copyId == 0)
            {
                return;
            }
            selectSectionId = section;
            selectCopyTypeId = copyId;
            moveSectionOnCenter();
        }

        //点击副本类型按钮
        private void CommonCopyChoose(GameObject go)
        {
            // Clicks on the active tab are ignored. Otherwise the difficulty switches, the chapter
            // comes from progress, the three pages are renamed and refilled, and the strip
            // animates to the current page.
            if (ckb_cur != ckb_PT)
            {
                selectCopyType = CopyType.Common;
                this.selectSectionId = Singleton<CopyPointMode>.Instance.getSectionIdByProgress(selectCopyType);
                this.selectCopyTypeId = getIdBySectionAndCopyType(selectSectionId, selectCopyType);
                createSectionGrid(selectCopyType);
                moveSectionOnCenter();
            }
        }
        //点击副本类型按钮
        private void HardCopyChoose(GameObject go)
        {
            // Same steps as CommonCopyChoose, for Elite.
            if (ckb_cur != ckb_JY)
            {
                selectCopyType =
                        CopyType.Elite;
                this.selectSectionId = Singleton<CopyPointMode>.Instance.getSectionIdByProgress(selectCopyType);
                this.selectCopyTypeId = getIdBySectionAndCopyType(selectSectionId, selectCopyType);
                createSectionGrid(selectCopyType);
                moveSectionOnCenter();
            }
        }
        //点击副本类型按钮
        private void DeathCopyChoose(GameObject go)
        {
            // Same steps as CommonCopyChoose, for Hard.
            if (ckb_cur != ckb_KN)
            {
                this.selectCopyType = CopyType.Hard;
                this.selectSectionId = Singleton<CopyPointMode>.Instance.getSectionIdByProgress(selectCopyType);
                this.selectCopyTypeId = getIdBySectionAndCopyType(selectSectionId, selectCopyType);
                createSectionGrid(selectCopyType);
                moveSectionOnCenter();
            }
        }
        //副本点的点击
        private void CopyPointOnClick(GameObject go)
        {
            // The point's name is its map id, set in UpdateCopyPoints.
            uint mapId = uint.Parse(go.name);

            // A negative star count triggers three checks in order: level limit, pre-task,
            // previous map. Any failure ends the click; the first two also show an error message.
            if (Singleton<CopyPointMode>.Instance.GetStarNum(mapId) < 0)
            {
                int lvLimit = BaseDataMgr.instance.GetMapVo(mapId).lvl;
                if (MeVo.instance.Level < lvLimit)
                {
                    MessageManager.ShowError(LanguageManager.GetWord("CopyPointView_600")
                        + lvLimit + LanguageManager.GetWord("CopyPointView_700"));
                    return;
                }
                if (!Singleton<CopyPointMode>.Instance.takePreTask(mapId))
                {
                    MessageManager.ShowError(LanguageManager.GetWord("CopyPointView_800"));
                    return;
                }
                if (!Singleton<CopyPointMode>.Instance.preMapFinished(mapId))
                {
                    return;
                }
            }
            // The chosen map is stored on CopyPointMode before the detail view opens, and the
            // reward boxes are refreshed afterwards.
            Singleton<CopyPointMode>.Instance.selectedCopyPoint = mapId;

            Singleton<CopyDetailView>.Instance.OpenView();
            UpdateStarAwards();
        }
        #endregion
        //移动到某个章节
        public void moveSectionOnCanterImmediate()
        {

            // Jumps without animation. The scroll view is placed one cell width to the left and
            // the clip offset moved by the opposite amount, so the visible area keeps its place,
            // then the strip centres on the current page. With a cell width of 800, the position
            // becomes (-800, 0) and the clip offset (800, 0).
            GameObject ui = grid.FindChild(selectCopyTypeId.ToString());
            if (ui == null)
            {
                return;
            }
            Vector3 movePos = new Vector3(-grid.cellWidth * 1, 0, 0);
            scrollView.transform.localPosition = movePos;
            Vector2 clipPos = middlePanel.clipOffset;
            clipPos.x = -movePos.x;
            clipPos.y = -movePos.y;
            middlePanel.clipOffset = clipPos;
            grid.SetActive(true);
            gridCenter.CenterOn(ui.transform);
        }

        public void moveSectionOnCenter()
        {
            // isMoving blocks a second animated move until onCenterFinish clears it; a missing
            // page returns without setting the flag.
            if (isMoving)
            {
                return;
            }
            GameObject ui = grid.FindChild(selectCopyTypeId.ToString());
            if (ui == null)
            {
                return;
            }
            // The target page is activated first, because UpdateCitySwitchingButton may have
            // hidden it.
            ui.SetActive(true);
            isMoving = true;
            gridCenter.CenterOn(ui.transform);
        }

        //章节移动完成的事件
        public void onCenterFinish()
        {
            // If the user dragged to another page, its name becomes the copy type id and the
            // chapter becomes its parent node. This must come before resetGridItemsPos, so the
            // neighbours are worked out from the new selection.
            GameObject t_centerObj = gridCenter.centeredObject;
            if (t_centerObj.name != selectCopyTypeId.ToString())
            {
                selectCopyTypeId = uint.Parse(t_centerObj.name);
                selectSectionId = (uint)BaseDataMgr.instance.GetSysDungeonTree(selectCopyTypeId).parentId;
            }

            // The pages are rearranged and refreshed before the move lock is released.
            resetGridItemsPos();
            UpdateCopyInfoByCity(selectCopyType);
            isMoving = false;
        }

        //获取下一个的适合的章节ID
        private uint getNextSectionFirstCopyId(uint curSection)
        {
            // The next chapter is found from selectSectionId, not from curSection; the result is
            // the first map id of that chapter's Common copy type.
            uint copySectionId = uint.Parse(sectionIdList[GetSectionSub(selectSectionId) + 1]);
            uint copyId = getIdBySectionAndCopyType(copySectionId, CopyType.Common);
            uint firstCopyId = uint.Parse(com.game.utils.StringUtils.GetValueListFromString(BaseDataMgr.instance.GetSysDungeonTree(copyId).list, ',')[0]);
            return firstCopyId;
        }

        //重新设置网格item位置
        private void resetGridItemsPos()
        {
            // Keeps the centred page in the middle of three, with gridChilds ordered left, centre,
            // right.
            if (gridCenter.centeredObject == null)
            {
                return;
            }
            string curName = gridCenter.centeredObject.name;
            // Nothing moves when the middle page is already centred.
            if (gridChilds[1].gameObject.name == curName)
            {
                return;
            }


            // Centred on the left page: the right page moves one cell to the left of it and is
            // refilled with the new previous copy type. Centred on the right page: the left page
            // moves one cell past it and is refilled with the next one.
            if (gridChilds[0].gameObject.name == curName)//左边
            {
                uint id = getPrevCopyTypeId();
                gridChilds[2].name = id.ToString();
                Vector3 t_pos = gridChilds[0].transform.localPosition;
                t_pos.x -= grid.cellWidth;
                gridChilds[2].transform.localPosition = t_pos;
                setSectionUIDetails(id, gridChilds[2]);
            }
            else if (gridChilds[2].gameObject.name == curName)//右边
            {
                uint id = getNextCopyTypeId();
                gridChilds[0].name = id.ToString();
                Vector3 t_pos = gridChilds[2].transform.localPosition;
                t_pos.x += grid.cellWidth;
                gridChilds[0].transform.localPosition = t_pos;
                setSectionUIDetails(id, gridChilds[0]);


            }
            // Sorting by name restores the left, centre, right order. The centred page is refilled
            // last, so copyPointUiTypeArr ends up holding its layout.
            gridChilds.Sort(sortFunc);
            setSectionUIDetails(uint.Parse(curName), gridCenter.centeredObject);
        }

        /// <summary>
        /// Shorter names sort first, so 0 comes before real ids and uint.MaxValue, with ten digits,
        /// comes after them; names of equal length compare by numeric difference.
        /// </summary>
        private int sortFunc(GameObject a, GameObject b)
        {
            if (a.name.Length != b.name.Length)
            {
                return a.name.Length - b.name.Length;
            }
            return (int)(uint.Parse(a.name) - uint.Parse(b.name));
        }

        //创建副本网格
        private void createSectionGrid(CopyType copyType = CopyType.Common)
        {
            GameObject item;
            // Adds pages cloned from the section template until the pool holds three; later calls
            // reuse them.
            if (gridChilds.Count < 3)
            {
                int difCount = 3 - gridChilds.Count;
                for (int i = 0; i < difCount; ++i)
                {
                    item = NGUITools.AddChild(grid.gameObject, this.baseSectionUI);
                    gridChilds.Add(item);
                    item.SetActive(true);
                }
                grid.Reposition();
            }
            // Children are named by position: 0 previous, 1 current, 2 next copy type id. Each is
            // then filled, and a sentinel name hides its page.
            for (int i = 0; i < grid.transform.childCount; ++i)
            {
                item = grid.transform.GetChild(i).gameObject;
                switch (i)
                {
                    case 0:
                        item.name = getPrevCopyTypeId().ToString();
                        break;
                    case 1:
                        item.name = selectCopyTypeId.ToString();
                        break;
                    case 2:
                        item.name = getNextCopyTypeId().ToString();
                        break;
                }
                setSectionUIDetails(uint.Parse(item.name), item);
            }
        }

        //通过章节和副本类型获取副本ID
        private uint getPrevCopyTypeId()
        {
            // Returns 0 on the first chapter; otherwise returns the previous chapter's entry for
            // the current difficulty, which is 0 when missing.
            uint copySection = getPrevSectionId();
            if (copySection == 0)
            {
                return 0;
            }
            return getIdBySectionAndCopyType(copySection, selectCopyType);
        }

        //通过章节和副本类型获取副本ID
        private uint getNextCopyTypeId()
        {
            // Returns uint.MaxValue on the last chapter; otherwise returns the next chapter's
            // entry, which is 0 when missing, so both sentinels can reach setSectionUIDetails.
            uint copySection = getNextSectionId();
            if (copySection == uint.MaxValue)
            {
                return copySection;
            }
            return getIdBySectionAndCopyType(copySection, selectCopyType);
        }

        //设置每种类型副本组内容
        private void setSectionUIDetails(uint coypTypeId, GameObject sectionUI)
        {
            // Either sentinel hides the page and leaves its contents unchanged.
            if (coypTypeId == 0 || coypTypeId == uint.MaxValue)
            {
                sectionUI.SetActive(false);
                return;
            }
            sectionUI.SetActive(true);
            GameObject points = NGUITools.FindChild(sectionUI, "pointContianer");
            UISprite sectionBg = NGUITools.FindInChild<UISprite>(sectionUI, "sectionBg");
            UISprite pointBg = NGUITools.FindInChild<UISprite>(sectionUI, "pointBg");
            sectionBg.spriteName = BaseDataMgr.instance.GetSysDungeonTree(coypTypeId).icon.ToString();
            pointBg.spriteName = "point_9_1";
            // Old points are destroyed immediately rather than at the end of the frame, so
            // UpdateCopyPoints in the same frame finds only the new ones under pointContianer.
            List<GameObject> childs = NGUITools.GetChildren(points);
            for (int i = 0; i < childs.Count; ++i)
            {
                GameObject.DestroyImmediate(childs[i]);
            }
            // The layout comes from SysCopyPointVo keyed by the copy type id. Without a row, the
            // id divided by 100 picks a shared layout: below 2 uses 101, below 10 uses 201, else
            // 1001. For example, 350 / 100 = 3 picks 201.
            SysCopyPointVo data = BaseDataMgr.instance.GetDataById<SysCopyPointVo>(coypTypeId);
            if (data == null)
            {
                if (coypTypeId / 100 < 2)
                {
                    data = BaseDataMgr.instance.GetDataById<SysCopyPointVo>(101);
                }
                else if (coypTypeId / 100 < 10)
                {
                    data = BaseDataMgr.instance.GetDataById<SysCopyPointVo>(201);
                }
                else
                {
                    data = BaseDataMgr.instance.GetDataById<SysCopyPointVo>(1001);
                }
            }
            // typeList has one entry per point slot: 0 builds a small point, any other value a big
            // one.
            int[] typeData = StringUtils.GetStringToInt(data.typeList);
            // Only the page of the selected copy type stores its layout types for
            // UpdateCopyPoints.
            if (coypTypeId == selectCopyTypeId)
            {
                copyPointUiTypeArr = typeData;
            }
            // posList holds x,y pairs, two numbers per slot, so slot i reads entries 2i and 2i+1.
            String[] posData = StringUtils.GetValueListFromString(data.posList, ',');

            // The path background is chosen for 9, 11 or 12 slots, and other counts keep
            // point_9_1. It is then doubled from its pixel-perfect size.
            if (typeData.Length == 9)
            {
                pointBg.spriteName = "point_9_1";
            }
            else if (typeData.Length == 11)
            {
                pointBg.spriteName = "point_11_1";
            }
            else if (typeData.Length == 12)
            {
                pointBg.spriteName = "point_12_1";
            }
            pointBg.MakePixelPerfect();
            pointBg.SetDimensions(pointBg.width * 2, pointBg.height * 2);
            int sub = 0;
            for (int i = 0; i < typeData.Length; ++i)
            {
                GameObject item;
                if (typeData[i] == 0)
                {
                    item = NGUITools.AddChild(points, basePointSmall);
                }
                else
                {
                    item = NGUITools.AddChild(points, basePointBig);
                }
                // Slots are named by index here; UpdateCopyPoints later renames the ones that hold
                // maps to their map ids.
                item.name = i.ToString();
                item.transform.localPosition = new Vector3(float.Parse(posData[sub]), float.Parse(posData[sub + 1]), 0);
                sub += 2;
            }
        }

        //第一步 先用章节id和副本类型id拿到副本类型id
        private uint getIdBySectionAndCopyType(uint section, CopyType copyType)
        {
            // Turns a chapter and difficulty into a copy type id by indexing the chapter's list
            // with the CopyType value. uint.MaxValue, or an index past the list, returns 0; e.g. a
            // chapter list of two ids returns 0 for a type whose value is 2.
            if (section == uint.MaxValue)
            {
                return 0;
            }
            string[] ids = com.game.utils.StringUtils.GetValueListFromString(BaseDataMgr.instance.GetSysDungeonTree(section).list, ',');
            if ((byte)copyType >= ids.Length)
            {
                return 0;
            }
            return uint.Parse(ids[(byte)copyType]);
        }

        /// <summary>
        /// Returns the chapter's index or -1, whereas GetSectionSub falls back to 0.
        /// </summary>
        private int getSectionIndex(uint sectionId)
        {
            for (int i = 0; i < sectionIdList.Length; ++i)
            {
                if (sectionIdList[i] == sectionId.ToString())
                {
                    return i;
                }
            }
            return -1;
        }
        #endregion


	}
}
