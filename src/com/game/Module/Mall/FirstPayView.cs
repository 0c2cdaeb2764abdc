/*
 * Runs the first-purchase page inside the mall: it shows a weapon preview model, the weapon's name
 * and description, and up to six reward slots, all read from item data for the player's job. The
 * action button follows MallMode.firstPayStatus. While not yet eligible, the button sends the
 * player to the pay tab. Once the reward can be claimed, the button sends the claim through
 * MallControl. MallMode's dataUpdated event brings the server's answers back, and
 * DataUpdatedHandle then refreshes the button. The static weaponId links initItems, the 3D preview
 * and the weapon tip popup.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using com.game.utils;
using com.game.manager;
using com.game.data;
using com.game.vo;
using com.game.module.test;
using com.game.module.login;
using com.game.Public.Message;
using Com.Game.Module.Role;
using Assets.Scripts.com.game.module.Tips;

using Com.Game.Module.Waiting;

namespace com.game.module.Mall
{
    class FirstPayView : BaseView<FirstPayView>
    {
        /// <summary>
        /// Set by initItems as the weapon for the player's job. loadWeaponModel and
        /// onPopTipsClicked read it. Because the field is static, every user of this type sees the
        /// same value.
        /// </summary>
        public static uint weaponId = 0;

        public override ViewLayer layerType 
        {
            get { return ViewLayer.NoneLayer; }
        }

        public override bool isDestroy
        {
            get { return false; }
        }

        List<ItemContainer> items;

        UnityEngine.Vector3 modePoint;
        Button btnPopTips;
        /// <summary>
        /// Stays false until Update finds a non-mesh animator on the preview and moves it to the
        /// TopUI layer. loadWeaponModel sets it back to false whenever it builds a new model, so
        /// the layer pass runs again.
        /// </summary>
        Boolean initAnimator = false;
        UILabel labWeaponName;
        UILabel labWeaponDesc;
        Button btnGet;
        public RoleDisplay RoleModel;
        GameObject roleBackground;

        /// <summary>
        /// Finds the widgets, wires the buttons and builds the reward slots before initItems fills
        /// them. The lookup paths are relative to the gameObject that MallMainView.Init assigns to
        /// this view.
        /// </summary>
        protected override void Init() 
        {
            roleBackground = FindChild("left/weapon/background");
            btnGet = FindInChild<Button>("right/btn_pay");
            btnGet.onClick = onGetClicked;
            btnPopTips = FindInChild<Button>("left/weapon/weaponbg");
            labWeaponName = FindInChild<UILabel>("left/name");
            labWeaponDesc = FindInChild<UILabel>("left/desc");

            items = new List<ItemContainer>();
            // Slots are named item1 to item6. AddMissingComponent reuses an ItemContainer that is
            // already on a slot instead of adding a second one.
            for (int i = 1; i <= 6; i++)
            {
                GameObject item_Container = FindChild("right/items/item" + i);
                ItemContainer itemContainer = item_Container.AddMissingComponent<ItemContainer>();
                itemContainer.initContainer();
                items.Add(itemContainer);          
            }

            // Must run after the slot loop and the label lookups, because it writes into items,
            // labWeaponName and labWeaponDesc.
            initItems();
            btnPopTips.onClick = onPopTipsClicked;

            NGUITools.SetLayer(this.FindChild("left/weapon"), LayerMask.NameToLayer("TopUI"));
        }

        protected override void HandleAfterOpenView() 
        {
            // loadWeaponModel reads weaponId, which initItems set.
            loadWeaponModel();
            SetButtonStatus();
        }

        void onGetClicked( GameObject go) 
        {
            // In the CANNOT state the button leads to paying. In the CANGET state it claims the
            // reward. Any other status, such as HASGET, does nothing here.
            if (MallMode.Instance.firstPayStatus == MallMode.FirstPayStatus.CANNOT)
            {
                if (LoginMode.Instance.PaymentOpened == false)
                {
                    MessageManager.Show(LanguageManager.GetWord("FirstPayView_100"));
                    return;
                }

                // Selecting the pay toggle fires MallMainView.onToggleChange, which switches the
                // page to PayView.
                MallMainView.Instance.btn_pay.value = true;
            }
            else if (MallMode.Instance.firstPayStatus == MallMode.FirstPayStatus.CANGET) 
            {
                MallControl.Instance.GetFirstPayReward();
                // The waiting overlay attached to the button is closed by MallControl.Fun_29_10
                // when the claim reply arrives, whether it succeeds or fails.
                WaitingView.Instance.DelayOpenView(btnGet);
            }
        }

        void onPopTipsClicked( GameObject go) 
        {
            EquipmentTipsView.Instance.setPowerText("288");
            EquipmentTipsView.Instance.openViewByGoodsId(weaponId, Com.Game.Module.Tips.PopupRule.NO_BUTTON);
        }

        /// <summary>
        /// Picks the button label and enabled state from firstPayStatus. The button is disabled
        /// only in the final else branch.
        /// </summary>
        void SetButtonStatus() 
        {
            if (MallMode.Instance.firstPayStatus == MallMode.FirstPayStatus.CANNOT)
            {
                btnGet.label.text = LanguageManager.GetWord("FirstPayView_200");

                if (LoginMode.Instance.PaymentOpened == false)
                {
                    // When payments are closed, this label replaces the one set just above. The
                    // button stays enabled so that a click can show the closed message from
                    // onGetClicked.
                    btnGet.label.text = LanguageManager.GetWord("FirstPayView_300");
                }

                NGUITools.SetButtonEnabled(btnGet, true);
            }
            else if (MallMode.Instance.firstPayStatus == MallMode.FirstPayStatus.CANGET)
            {
                btnGet.label.text = LanguageManager.GetWord("FirstPayView_400");
                NGUITools.SetButtonEnabled(btnGet, true);
            }
            else
            {
                btnGet.label.text = LanguageManager.GetWord("FirstPayView_500");
                NGUITools.SetButtonEnabled(btnGet, false);
            }
        }

        void loadWeaponModel()
        {
            // The model is built only when there is none yet or its base object has gone, so
            // reopening the view keeps an existing preview. CreateRole reports back through
            // LoadRoleCallBack.
            if (RoleModel == null || RoleModel.GoBase == null)
            {
                initAnimator = false;
               
                RoleModel = new RoleDisplay();
                RoleModel.CreateRole(MeVo.instance.job, weaponId, 0, MeVo.instance.fashionId, 0, 0, 0, LoadRoleCallBack);
            }
        }

        /// <summary>
        /// Places the freshly created model under the weapon background. Position and rotation
        /// depend on specific job values: job 3 gets the first offset and all other jobs the
        /// second; job 1 is turned 180 degrees and all others 120.
        /// </summary>
        public void LoadRoleCallBack(GameObject go)
        {
            roleBackground.SetActive(true);


            if (RoleModel != null && RoleModel.GoBase != null)
            {
                RoleModel.GoBase.transform.parent = roleBackground.transform;
                NGUITools.SetActive(RoleModel.GoBase, true);
                if (MeVo.instance.job == 3)
                {
                    RoleModel.GoBase.transform.localPosition = new Vector3(-10, -124, -150);
                }
                else
                {
                    RoleModel.GoBase.transform.localPosition = new Vector3(10, -94, -150);

                }
                if(MeVo.instance.job == 1)
                {
                    RoleModel.GoBase.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);

                }else
                {
                    RoleModel.GoBase.transform.localRotation = Quaternion.AngleAxis(120, Vector3.up);

                }
                RoleModel.GoBase.transform.localScale = new Vector3(150, 150, 150);
                // The collider is switched off on the preview.
                RoleModel.GoCloth.GetComponent<BoxCollider>().enabled = false;

                // Of the cloth object's direct children, only the one named Bip001 stays active.
                // Every other direct child is hidden.
                for (var i = 0; i < RoleModel.GoCloth.transform.childCount; i++)
                {
                    var child = RoleModel.GoCloth.transform.GetChild(i);

                    if (child.gameObject.name == "Bip001")
                    {
                        child.gameObject.SetActive(true);
                    }
                    else
                    {
                        child.gameObject.SetActive(false);
                    }
                }

                if(RoleModel.GoWing != null)
                {
                    RoleModel.GoWing.gameObject.SetActive(false);
                }

                FindChild("left/weapon/30055").SetActive(true);


            }
        }

        /// <summary>
        /// Polls each frame until the cloth object exists and an animator without a MeshRenderer is
        /// found. The whole cloth goes to the Viewport layer first, then each matching animator's
        /// object is moved to TopUI.
        /// </summary>
        public override void Update()
        {
            if (initAnimator == false && RoleModel != null && RoleModel.GoCloth != null)
            {
                NGUITools.SetLayer(RoleModel.GoCloth, LayerMask.NameToLayer("Viewport"));
                Animator[] childAnimators = RoleModel.GoCloth.GetComponentsInChildren<Animator>(true);

                if (childAnimators != null)
                {
                    foreach (Animator ac in childAnimators)
                    {
                        if (ac.GetComponent<MeshRenderer>() == null)
                        {
                            NGUITools.SetLayer(ac.gameObject, LayerMask.NameToLayer("TopUI"));

                            initAnimator = true;
                        }
                    }
                }
            }
        }

        public override void RegisterUpdateHandler()
        {
            MallMode.Instance.dataUpdated += this.DataUpdatedHandle;
        }

        public override void CancelUpdateHandler()
        {
            MallMode.Instance.dataUpdated -= this.DataUpdatedHandle;
        }

        protected override void HandleBeforeCloseView() 
        {
        
        }

        public void DataUpdatedHandle(object sender, int code)
        {
            // Events that arrive while the view is closed are dropped. HandleAfterOpenView calls
            // SetButtonStatus again when the view reopens.
            if( IsOpened == false )
            {
                return;
            }

            if (code == MallMode.Instance.UPDATE_FIRST_PAY_INFO)
            {
                SetButtonStatus();
            }

            if (code == MallMode.Instance.UPDATE_FIRST_PAY_REWARD) 
            {
                SetButtonStatus();
            }
        }    

        /// <summary>
        /// Goods 600008's other field is parsed into an int array. Element 0 is the id of a second
        /// goods, and that goods' other field lists weapons in pairs by job. From index 2 onward
        /// the array holds pairs of goods id and count, one pair per reward slot.
        /// </summary>
        void initItems() 
        {
            SysItemVo sysVo = BaseDataMgr.instance.getGoodsVo(600008);
            int[] goodsArr = StringUtils.GetArrayStringToInt(sysVo.other);
            SysItemVo itemsVo = BaseDataMgr.instance.getGoodsVo((uint)goodsArr[0]);
            int[] weaponArr = StringUtils.GetArrayStringToInt(itemsVo.other);
            // Example: job 2 reads weaponArr[2], the first element of the second pair.
            weaponId = (uint)weaponArr[(MeVo.instance.job - 1) * 2];
            SysEquipVo equipVo = BaseDataMgr.instance.getEquipVo((uint)weaponId);
            labWeaponName.text = equipVo.name;
            labWeaponDesc.text = equipVo.desc;

            for (int i = 0; i < items.Count; i++)
            {
                // Slot i uses indices (i+1)*2 and (i+1)*2+1. With an 8-element array, slots 0 to 2
                // use indices 2 to 7. Slot 3 fails the test (6 >= 8 is false) and is hidden, as
                // are the slots after it.
                if (goodsArr.Length - 2 >= (i + 1) * 2)
                {
                    items[i].SetActive(true);
                    items[i].setTipsActive(true);
                    items[i].setGoods((uint)goodsArr[(i + 1) * 2]);
                    items[i].updateGoodsSprite();
                    items[i].setItemCount((uint)goodsArr[(i + 1) * 2 + 1]);
                    items[i].transform.localScale = new Vector3(0.9f,0.9f,0.9f);
                    createItemEffect(items[i]);
                }
                else 
                {
                    items[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Color values 2 to 7 each select one UI effect id. Any other color leaves the id empty,
        /// so the slot gets no effect. Any old effect is removed first in both cases.
        /// </summary>
        private void createItemEffect(ItemContainer item)
        {
            if (item == null)
                return;

            string effectId = string.Empty;
            switch (item.ItemVo.color)
            {
                case 2:
                    effectId = "30045";
                    break;
                case 3:
                    effectId = "30046";
                    break;
                case 4:
                    effectId = "30047";
                    break;
                case 5:
                    effectId = "30048";
                    break;
                case 6:
                    effectId = "30049";
                    break;
                case 7:
                    effectId = "30050";
                    break;
            }

            // Removing the existing child named effect keeps repeated calls from stacking effects
            // on one slot.
            GameObject effect = NGUITools.FindChild(item.gameObject, "effect");
            if (effect != null)
            {
                UnityEngine.Object.Destroy(effect);
            }

            if (string.IsNullOrEmpty(effectId))
                return;
            string urlUI = UrlUtils.GetUIEffectUrl(effectId);
            AssetManager.Instance.LoadAsset<GameObject>(urlUI, (obj1) =>
            {
                // The load finishes asynchronously, so a result that arrives after the view has
                // closed is dropped.
                if (IsOpened == false)
                    return;

                if (obj1 != null)
                {
                    // Checked again inside the callback, because another load for the same slot
                    // may have finished and attached its effect in the meantime.
                    effect = NGUITools.FindChild(item.gameObject, "effect");
                    if (effect != null)
                    {
                        UnityEngine.Object.Destroy(effect);
                        effect = null;
                    }
                    GameObject mEffect = UnityEngine.Object.Instantiate(obj1) as GameObject;

                    com.game.module.effect.CommonEffectControler.DoGameObject(mEffect, urlUI);

                    // The effect's layer follows this view's own layer: NGUI maps to Viewport, and
                    // every other layer maps to TopUI.
                    switch (LayerMask.LayerToName(gameObject.layer))
                    {
                        case "NGUI":
                            NGUITools.SetLayer(mEffect, LayerMask.NameToLayer("Viewport"));
                            break;
                        default:
                            NGUITools.SetLayer(mEffect, LayerMask.NameToLayer("TopUI"));
                            break;
                    }                 
                    
                    mEffect.SetActive(false);
                    mEffect.name = "effect";

                    // Setting transform.parent keeps the world transform, which would change the
                    // local scale. The scale read before reparenting is written back so the
                    // prefab's own scale is kept.
                    Vector3 scale = mEffect.transform.localScale;

                    mEffect.transform.parent = item.transform;
                    mEffect.transform.localPosition = Vector3.zero;
                    mEffect.transform.localScale = scale;
                    mEffect.transform.localEulerAngles = UnityEngine.Vector3.zero;
                    mEffect.SetActive(true);
                }
            });
        }
    }
}
