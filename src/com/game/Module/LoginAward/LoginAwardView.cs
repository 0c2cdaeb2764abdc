/*
 * Shows a grid of daily sign-in rewards built from SysSignVo config rows, four milestone boxes
 * along the bottom, and a rotatable model of the trump that comes from the item in sign row 7.
 * Init reads config and builds the widgets, and opening the view loads the model and asks
 * LoginAwardMode for sign info. Each reply arrives through dataUpdated in updateSignHandler, which
 * copies times and status into fields and then redraws cells, tips, boxes, slider and scroll
 * position. Clicking a glowing cell requests the award and remembers that cell, so the award reply
 * can show what was gained.
 */
using System;
using System.Collections.Generic;
using com.game.data;
using UnityEngine;
using Proto;
using com.game.Public.Confirm;
using com.game.manager;
using com.game.vo;
using com.game.consts;
using Com.Game.Module.Manager;
using com.game.module.test;
using Com.Game.Module.Tips;
using com.game.utils;
using com.u3d.bases.display.character;
using Com.Game.Module.Trump;
using com.game.Public.UICommon;
using com.game.module.effect;
using com.game.module.LoginAward;
using com.u3d.bases.display;
using Com.Game.Module.CommonNewItemsAlert;
using com.game.data; 

namespace com.game.module.LoginAward
{
    public class LoginAwardView : BaseView<LoginAwardView>
    {
        /// <summary>
        /// Used as the slider denominator, and the grid is built with 28 + 3 = 31 cells.
        /// </summary>
        public const byte signAwardDayMax = 28;
        private UILabel currentMonthLabel;
        private UILabel petName;
        private UIScrollView scrollView;
        private UIGrid signItemGrid;
        private GameObject signItem;
        private UISprite spriteOutGlow;
        private UISlider slider;
        private UILabel txtSlider;

        private List<ItemContainer> signItemContainerList;
        /// <summary>
        /// Copy of signInfo.times set in updateSignHandler; the helpers use it as a 1-based day, so
        /// cell times - 1 is that day and cell times is the one after.
        /// </summary>
        private byte times;
        /// <summary>
        /// Status copied from sign info: 1 makes cell times - 1 glow, 2 makes cell times glow, and
        /// 3 opens the goods tip on cell times - 1.
        /// </summary>
        public int currentState;
        /// <summary>
        /// Last glowing cell the player clicked; the award reply reads its goods, count and VIP
        /// tag.
        /// </summary>
        private ItemContainer currentSignItem;

        public Button btn_close;
        private SpinWithMouse modelSpin;
        private SysItemVo sysPetItem;
        private TrumpVo trumpModelVo;
        private PetDisplay petDisplay;
        
        public override string url
        {
            get { return "UI/LoginAward/LoginAwardView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.MiddleLayer; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        protected override void Init()
        {
            initData();
            initView();
            setEverySignItemInfo();
        }

        private void initData()
        {
            // The first number in row 7's goods field is an item id, and the first number in that
            // item's other field is the trump id, so the boxes and the model all come from this
            // row.
            uint sysItemId = (uint)StringUtils.GetStringToInt(BaseDataMgr.instance.GetDataById<SysSignVo>(7).goods)[0];//物品ID
            uint sysTrumpId = (uint)StringUtils.GetStringToInt(BaseDataMgr.instance.GetDataById<SysItemVo>(sysItemId).other)[0];
            sysPetItem = BaseDataMgr.instance.GetDataById<SysItemVo>(sysItemId);
            trumpModelVo = TrumpLogic.CreateTrumpVo(sysTrumpId);
        }

        private void initView()
        {
            btn_close = FindInChild<Button>("btn_close");
            btn_close.onClick = delegate(GameObject obj) { CloseView(); };
            currentMonthLabel = FindInChild<UILabel>("currentMonthLabel");
            scrollView = FindInChild<UIScrollView>("content");
            signItemGrid = FindInChild<UIGrid>("content/grid");
            signItemContainerList = new List<ItemContainer>();

            signItem = FindChild("content/grid/item_0");
            modelSpin = FindInChild<SpinWithMouse>("right/modebg");
            slider = FindInChild<UISlider>("bottom/slider");
            slider.value = 0;
            txtSlider = NGUITools.FindInChild<UILabel>(slider.gameObject, "label");
            txtSlider.text = string.Empty;

            // Added to the template before it is hidden; clones made from it in
            // setEverySignItemInfo get the component through AddMissingComponent.
            ItemContainer ic = signItem.AddComponent<ItemContainer>();
      
            // The template stays hidden so only its clones appear in the grid.
            signItem.SetActive(false);
            initBottomGrid();
            FindInChild<UILabel>("right/petName").text = string.Format("[FED600]{0}[-]", trumpModelVo.SysTrump.name);
        }

        /// <summary>
        /// 初始化底部宝箱
        /// </summary>
        private void initBottomGrid()
        {
            // One box per seven days, matching the i * 7 thresholds in setBottomGrid.
            for (int i = 1; i <= 4; i++)
            {
                UISprite icon = FindInChild<UISprite>("bottom/Grid/" + i + "/icon");
                UISprite pzk = FindInChild<UISprite>("bottom/Grid/" + i + "/pzk");
                UILabel label = FindInChild<UILabel>("bottom/Grid/" + i + "/txt");

                icon.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
                icon.spriteName = sysPetItem.icon.ToString();

                pzk.spriteName = UIUtils.getItemFrameNameByColor(i);
                if (i == 1)
                {
                    label.text=LanguageManager.GetWord("SingView.bottom1", trumpModelVo.SysTrump.name);
                }
                else
                {
                    label.text = LanguageManager.GetWord("SingView.bottom" + i);
                }

                // Each box passes the result of ShallowCopy to SetPTrumpInfo and the tip
                // registration, rather than trumpModelVo.pTrump itself.
                PCustomDataType.PTrump ptrump = trumpModelVo.pTrump.ShallowCopy();
                int magnif;
                // Box 1 uses 1, the others 10 * i, giving 20, 30 and 40.
                if (i != 1)
                {
                    magnif = 10*i;
                }
                else
                {
                    magnif = i;
                }
                TrumpMode.SetPTrumpInfo(ptrump, magnif, i);
                Singleton<TipsManager>.Instance.regisetTipsByTrump(ptrump, FindInChild<Button>("bottom/Grid/" + i), PopupRule.A_AutoRule);
            }
        }

        protected override void HandleAfterOpenView()
        {
            // Runs on every open, so the model is rebuilt and sign info is requested again each
            // time.
            loadTrumpModel();
            Singleton<LoginAwardMode>.Instance.ApplySignInfo();
        }

        protected override void HandleBeforeCloseView()
        {
            destoryMode();
        }

        /// <summary>
        /// 设置每一条的TIPS信息
        /// </summary>
        private void setTips()
        {
            if (currentState == 3)
            {
                SysSignVo sysSignVo = BaseDataMgr.instance.GetDataById<SysSignVo>(times);
                string[] goodsStr = StringUtils.GetValueListFromString(sysSignVo.goods);
                uint goodsId = uint.Parse(goodsStr[0]);
                // The config row id equals times, and its goods are shown on cell times - 1, the
                // cell for that day.
                Singleton<TipsManager>.Instance.openTipsByGoodsId(goodsId, signItemContainerList[times - 1], PopupRule.A_AutoRule);
            }
            else if (currentState == 1)
            {
                // Clears onPress on the cell that setAfterItem made glow.
                signItemContainerList[times - 1].onPress = null;

            }
            else if (currentState == 2)
            {
                // Clears onPress on the cell that setCurrentNextItem made glow.
                signItemContainerList[times].onPress = null;
            }
        }

        private void setBottomGrid()
        {
            int times = Singleton<LoginAwardMode>.Instance.signInfo.times;
            bool b = false;
            for (int i = 1; i <= 4; i++)
            {
                // Example: times = 15 meets 7 and 14, so boxes 1 and 2 turn gray and show their
                // get mark while 3 and 4 stay normal.
                b = times >= i * 7;
                UISprite icon = FindInChild<UISprite>("bottom/Grid/" + i + "/icon");
                UILabel label = FindInChild<UILabel>("bottom/Grid/" + i + "/txt");
                UISprite getsprite = FindInChild<UISprite>("bottom/Grid/" + i + "/get");
                icon.atlas = Singleton<AtlasManager>.Instance.GetAtlas(b ? "CommonIcon_Gray" : "CommonIcon");
                label.color = b ? ColorConst.GRAY_COLOR : ColorConst.WHITE_COLOR; ;
                NGUITools.SetActive(getsprite, b);
            }
        }

        private void setCurrentMonthDay()
        {
        }

        /// <summary>
        /// 设置每一条item信息
        /// </summary>
        private void setEverySignItemInfo()
        {
            // Cells are created only on the first call; later sign updates reuse the same 31 cells
            // instead of adding more.
            if (signItemContainerList.Count <= 0)
            {
                for (int i = 0; i < signAwardDayMax + 3; i++)
                {
                    GameObject go = NGUITools.AddChild(signItemGrid.gameObject, signItem.gameObject);
                    ItemContainer ic = NGUITools.AddMissingComponent<ItemContainer>(go);
                    signItemContainerList.Add(ic);
                }
            }

            for (int i = 0; i < signItemContainerList.Count; i++)
            {
                ItemContainer signItemContainer = signItemContainerList[i];
                signItemContainer.SetActive(true);
                // Zero-padded index such as "00" or "30"; signItmeOnClick parses it back into the
                // index, so this name has to stay numeric.
                signItemContainer.name = string.Format("{0:D2}", i);
                // Config ids start at 1, so cell i shows row i + 1, and a cell with no row is
                // hidden.
                SysSignVo sysSignVo = BaseDataMgr.instance.GetDataById<SysSignVo>((uint)(i + 1));
                if (sysSignVo != null)
                {
                    setEveryItemInfo(signItemContainer, sysSignVo);
                }
                else
                {
                    signItemContainer.SetActive(false);
                }
            } 
            scrollView.ResetPosition();
            // Reset and reposition happen after every rebuild, and SetScrollViewPos then scrolls
            // relative to that reset position.
            signItemGrid.Reposition();
        }

        private void setEveryItemInfo(ItemContainer signItemContainer, SysSignVo signVo)
        {
            string goodsStr = StringUtils.GetValueString(signVo.goods);
            string[] strList = StringUtils.GetValueListFromString(goodsStr);
            // The goods value holds the goods id first and the count second.
            uint goodsId = uint.Parse(strList[0]);
            int count = int.Parse(strList[1]);
            signItemContainer.initContainer();
            signItemContainer.setGoods(goodsId, 0U);
            signItemContainer.setItemCount((uint)count, true);
            signItemContainer.updateGoodsSprite();

            setEveryItemTag(signItemContainer, signVo, count);
            signItemContainer.onClick = signItmeOnClick;

            UISprite outGlow = NGUITools.FindInChild<UISprite>(signItemContainer.gameObject, "outGlow");
            UISprite getTag = NGUITools.FindInChild<UISprite>(signItemContainer.gameObject, "getTag");
            UISprite maskTag = NGUITools.FindInChild<UISprite>(signItemContainer.gameObject, "maskTag");

            // All three markers start off here; setTagState turns them on later, after times and
            // status are known.
            NGUITools.SetActive(outGlow, false);
            NGUITools.SetActive(maskTag, false);
            NGUITools.SetActive(getTag, false);
        }

        private void setEveryItemTag(ItemContainer itemContainer, SysSignVo signVo, int count)
        {
            Transform vipTrans = NGUITools.FindInChild<Transform>(itemContainer.gameObject, "vipTag");
            UILabel lable = NGUITools.FindInChild<UILabel>(itemContainer.gameObject, "vipTag/vipNum");
            if (signVo.vip != 0)
            {
                vipTrans.gameObject.SetActive(true);
                // Text takes the form "V3" plus a colored word; GetVipValue reads the number back
                // out of this text, so both must change together.
                lable.text = "V" + signVo.vip + "[FF7800]" + LanguageManager.GetWord("LoginAwardView_100") + "[-]";
            }
            else
            {
                vipTrans.gameObject.SetActive(false);
                lable.text = string.Empty;
            }
        }

        private void signItmeOnClick(GameObject go)
        {
            ItemContainer ic = go.GetComponent<ItemContainer>();
            uint goodsId=ic.GoodsId;
            int index=int.Parse(ic.name);
            GameObject parentGo = ic.gameObject;
            UISprite sprite = NGUITools.FindInChild<UISprite>(parentGo, "outGlow");
            int vipValue=GetVipValue(ic);
            // Blocks only when the clicked cell is the current day (for example times = 5 and name
            // "04"), status is 1 and the player's VIP is below the tag.
            if (times == index + 1 && currentState == 1 && MeVo.instance.vip<vipValue)
            {
                string tips = LanguageManager.GetWord("LoginAwardView_200") + "[FF0000]VIP" + vipValue + "[-]" + LanguageManager.GetWord("LoginAwardView_300");
                ConfirmMgr.Instance.ShowOkAlert(tips, "OK", null,string.Empty);
                return;
            }
            // The glow serves as the claimable marker, so only glowing cells send an award
            // request.
            if (sprite.gameObject.activeSelf)
            {
                getOnClick();
                // Kept after the request so the UPDATE_GETSIGNREAWARD reply knows which cell was
                // claimed.
                currentSignItem = ic;
            }
        }

        private int GetVipValue(ItemContainer item)
        {
            GameObject parentGo = item.gameObject;
            UILabel lable = NGUITools.FindInChild<UILabel>(parentGo, "vipTag/vipNum");
            string vip = lable.text;
            int vipValue = 0;
            if (vip != string.Empty)
            {
                // Example: "V3[FF7800]..." has "[" at index 2, so Substring(1, 1) gives "3"; an
                // empty label, meaning no VIP tag, yields 0.
                int endIndex = vip.IndexOf("[",StringComparison.Ordinal);
                vipValue = int.Parse(vip.Substring(1, endIndex - 1));
            }
            return vipValue;
        }

        private void getOnClick()
        {
            Singleton<LoginAwardMode>.Instance.ApplyGetSignAward();
        }

        private void setOverDueItem()
        {
            // Cells 0 to times - 1 get the got tag and mask, each with its glow turned off.
            for (int i = 0; i < times; i++)
            {
                ItemContainer ic = signItemContainerList[i];
                bool b = false;
                setTagState(ic, b, true);
            }
        }

        private void setCurrentNextItem()
        {
            if (currentState == 2)
            {
                // Status 2 makes the next cell glow; for example times = 5 lights cell "05", which
                // shows config row 6.
                ItemContainer ic = signItemContainerList[times];
                bool b = true;
                setTagState(ic, b);
            }
        }

        private void setAfterItem()
        {
            if (currentState == 1)
            {
                // Status 1 makes cell times - 1 glow again after setOverDueItem marked it as got,
                // so this must run after that method.
                ItemContainer ic = signItemContainerList[times - 1];
                bool b = true;
                setTagState(ic, b);
            }
        }

        /// <summary>
        /// 签到奖励进度,领取成功或者未领取的过期设置
        /// </summary>
        private void setTagState(ItemContainer signItemContainer, bool state, bool addTips = true)
        {
            GameObject parentGo = signItemContainer.gameObject;
            UISprite outGlow = NGUITools.FindInChild<UISprite>(parentGo, "outGlow");
            UISprite getTag = NGUITools.FindInChild<UISprite>(parentGo, "getTag");
            UISprite maskTag = NGUITools.FindInChild<UISprite>(parentGo, "maskTag");


            // The glow and the other two markers are always opposite: claimable or already taken.
            NGUITools.SetActive(outGlow, state);
            NGUITools.SetActive(getTag, !state);
            NGUITools.SetActive(maskTag, !state);
            if (outGlow)
            {
                // The empty child is added at once, before the asynchronous load finishes, so
                // later calls on the same glow see a child and do not load the effect again.
                if (outGlow.transform.childCount == 0)
                {
                    GameObject effObj = NGUITools.AddChild(outGlow.gameObject);
                    string url = UrlUtils.GetUIEffectUrl("30039");
                    AssetManager.Instance.LoadAsset<GameObject>(url, delegate(GameObject obj1)
                    {
                        if (obj1 != null)
                        {
                            GameObject effect = UnityEngine.Object.Instantiate(obj1) as GameObject;
                            CommonEffectControler.DoGameObject(effect, url);
                            // The effect is hidden while it is reparented, and its own scale is
                            // kept through the move before it is shown again.
                            effect.SetActive(false);
                            Vector3 scale = effect.transform.localScale;
                            effect.transform.parent = effObj.transform;
                            effect.transform.localPosition = Vector3.zero;
                            effect.transform.localScale = scale;
                            effect.transform.localEulerAngles = Vector3.zero;
                            effect.SetActive(true);
                        }
                    });
                }
            }
        }

        public override void RegisterUpdateHandler()
        {
            // Paired with the removal in CancelUpdateHandler so a closed view gets no sign
            // updates.
            Singleton<LoginAwardMode>.Instance.dataUpdated += updateSignHandler;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<LoginAwardMode>.Instance.dataUpdated -= updateSignHandler;
        }

        private void updateSignHandler(object sender, int code)
        {
            if (code == Singleton<LoginAwardMode>.Instance.UPDATE_SIGN)
            {
                GiftSignInfoMsg_29_3 signInfo = Singleton<LoginAwardMode>.Instance.signInfo;
                setCurrentMonthDay();
                // The rebuild clears every marker before the new times and status are applied
                // below.
                setEverySignItemInfo();
                // These fields must be set before the set* helpers run, because they read them.
                times = signInfo.times;
                currentState = signInfo.status;
                setOverDueItem();
                setCurrentNextItem();
                setAfterItem();
                setTips();
                setBottomGrid();
                // The text is capped at 28, so times = 30 shows "28/28"; the slider value below
                // uses times without that cap.
                txtSlider.text = string.Format("{0}/{1}", Math.Min(Singleton<LoginAwardMode>.Instance.signInfo.times, signAwardDayMax), signAwardDayMax);
                slider.value = Singleton<LoginAwardMode>.Instance.signInfo.times / (float)signAwardDayMax;
                SetScrollViewPos();
            }
            else if (code == Singleton<LoginAwardMode>.Instance.UPDATE_GETSIGNREAWARD)
            {
                if (currentSignItem != null)
                {
                    int vipValue = GetVipValue(currentSignItem);
                    uint count = currentSignItem.itemCount();
                    uint goodsId = currentSignItem.GoodsId;
                    // Doubled only when the cell has a VIP tag, the player meets it and status is
                    // 2; for example count 5, tag V3 and player VIP 4 gives 10.
                    if (vipValue>0 && MeVo.instance.vip >= vipValue && currentState==2)
                    {
                        count = count * 2;
                    }
                    Singleton<CommonNewItemsAlertView>.Instance.addOneGoods(goodsId, count);
                    Singleton<CommonNewItemsAlertView>.Instance.setTitle(LanguageManager.GetWord("LoginAwardView_400"));
                    Singleton<CommonNewItemsAlertView>.Instance.addComplete();
                }
                setBottomGrid();
                setTips();
            }
        }

        private void SetScrollViewPos()
        {
            GiftSignInfoMsg_29_3 signInfo = Singleton<LoginAwardMode>.Instance.signInfo;
                // Rows reached: times / maxPerLine rounded up. With 7 per line, times = 20 gives 3
                // rows and no scroll, while times = 25 gives 4 rows and a shift of 2 * cellHeight.
                int showCount = Mathf.CeilToInt(times / (signItemGrid.maxPerLine*1.0F));
            
                if (showCount > 3)
                {
                    // Moving the transform up and the clip offset down by the same amount scrolls
                    // the content while the visible panel area stays in place.
                    int delt = (int)((showCount - 3 + 1) * signItemGrid.cellHeight);
                    Vector2 clipOff = scrollView.panel.clipOffset;
                    Vector3 startPos = scrollView.transform.localPosition;
                    startPos.y += delt;
                    clipOff.y -= delt;
                    scrollView.panel.clipOffset = clipOff;
                    scrollView.transform.localPosition = startPos;
                }
        }

        public override void Clear()
        {
            // The model is disposed before the base clear runs.
            destoryMode();
            base.Clear();
        }

        private void destoryMode()
        {
            if (petDisplay != null)
            {
                petDisplay.Dispose();
                petDisplay = null;
            }
        }

        private void loadTrumpModel()
        {
            // Any previous display is disposed first, so only one model exists per open.
            destoryMode();
            trumpModelVo.ModelLoadCallBack += onTrumpModelLoadBack;
            PetDisplay.CreatePet(trumpModelVo);
        }

        private void onTrumpModelLoadBack(BaseDisplay go)
        {
            // A model that finishes loading after the view has closed is disposed instead of
            // shown.
            if (!IsOpened)
            {
                go.Dispose();
                return;
            }
            trumpModelVo.ModelLoadCallBack -= onTrumpModelLoadBack;
            // Only the first display that loads is kept and placed.
            if (petDisplay == null)
            {
                petDisplay = (PetDisplay)go;
                setModel();
            }
        }

        private void setModel()
        {
            // The spin control rotates the model root's first child, so drag rotation depends on
            // that hierarchy.
            modelSpin.target = petDisplay.GoBase.transform.GetChild(0);
            modelSpin.speed = 3;
            float scale = TrumpView.ModelDisplayScale(((TrumpVo)petDisplay.GetVo()).trumpId);
            petDisplay.GoBase.transform.parent = FindChild("right/modeContianer").transform;
            petDisplay.GoBase.transform.localPosition = Vector3.zero;
            // Only the y rotation comes from the config's show_angle; x and z are passed from the
            // current rotation's x and z fields.
            petDisplay.GoBase.transform.localRotation = Quaternion.Euler(petDisplay.GoBase.transform.localRotation.x, trumpModelVo.SysTrump.show_angle, petDisplay.GoBase.transform.localRotation.z);
            petDisplay.GoBase.transform.localScale = new Vector3(trumpModelVo.SysTrump.model_radio * scale, trumpModelVo.SysTrump.model_radio * scale, trumpModelVo.SysTrump.model_radio * scale);
            NGUITools.SetLayer(petDisplay.GoBase, LayerMask.NameToLayer("Mode"));
            // With the collider off, clicks and drags reach the spin area instead of the model.
            petDisplay.BoxCollider.enabled = false;
        }

    


    }
}
