/*
 * Shows the starter-wing claim window: a spinning preview of the player's character wearing wing
 * 50001, a description and one claim button. DoWingGetStatus decides from ownership, VIP level and
 * registration day whether the wing is owned, claimable or locked, and both the button and
 * ShowTips read that status. A claimable press sends WingControl.request1, while a locked press
 * offers to open the mall's pay page. The preview model is created on open and disposed on close
 * or clear, so the next open builds a fresh one.
 */
using System;
using UnityEngine;
using com.game.manager;
using com.game.Public.Confirm;
using com.game.module.test;
using com.game.module.SystemData;
using com.game.module.Mall;
using com.game.utils;
using com.game.sound;
using com.game.vo;
using Com.Game.Module.Role;
using com.game.module.effect;
using Proto;
using com.game.data;
using PCustomDataType;




namespace Assets.Scripts.com.game.module.Alchemy.Wing
{
    class WingGetView : BaseView<WingGetView>
    {
        /// <summary>
        /// Claim state set by DoWingGetStatus: not yet claimable, claimable, or already owned.
        /// </summary>
        public enum WingGetStatus
        {
            canotGet,
            canGet,
            hadGet
        }

        public override string url
        {
            get { return "UI/Role/WingGetView.assetbundle"; }
        }
        public override ViewType viewType
        {
            get { return ViewType.CityView; }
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
        /// Recomputes the status on every read, so the red hint reflects current ownership, VIP
        /// level and server day without the view being open.
        /// </summary>
        public bool ShowTips
        {
            get
            {
                DoWingGetStatus();
                return (_status == WingGetStatus.canGet);
            }
        }


        UILabel txtDesc;
        Button btnGet;

        SpinWithMouse modelSpin;
        RoleDisplay RoleModel;
        GameObject modelContainer;

        /// <summary>
        /// Equipment id of the claimable wing, used both for the ownership check and for the
        /// preview model.
        /// </summary>
        public const uint WingGetId = 50001;

        WingGetStatus _status;
        bool _notFirstDay;

        protected override void Init()
        {
            txtDesc = this.FindInChild<UILabel>("desc");
            modelSpin = this.FindInChild<SpinWithMouse>("roleBg");
            modelContainer = FindChild("modelContainer");
            btnGet = this.FindInChild<Button>("btn_equip");
            btnGet.onClick = onBtnGetClick;

            this.FindInChild<Button>("btn_close").onClick = (go) =>
            {
                CloseView();
            };

        }

        protected override void HandleAfterOpenView()
        {
            loadRoleMode();
            DoWingGetStatus();
            // On the registration day the description is shown and the button uses the first text.
            // On later days the description is hidden and the other text is used.
            NGUITools.SetActive(txtDesc, !_notFirstDay);
            btnGet.label.text = !_notFirstDay ? LanguageManager.GetWord("WingGetView_100") : LanguageManager.GetWord("WingGetView_200"); 
        }

        public void DoWingGetStatus()
        {
            //是否是新一天注册的
            DateTime nowTime = TimeUtil.GetTime(ServerTime.Instance.Timestamp);
            DateTime regTime = TimeUtil.GetTime(MeVo.instance.regTime);

            // True when now and the registration time fall on different calendar days. For
            // example, day 100 of one year and day 100 of the next still differ by year.
            _notFirstDay = (nowTime.DayOfYear != regTime.DayOfYear) || (!(nowTime.Year == regTime.Year));
            // Order matters: ownership overrides everything, VIP 5 and above may claim at once,
            // and everyone else must wait until a day after registering.
            if (Singleton<WingMode>.Instance.FindOwnWing(WingGetId) != null)
            {
                _status = WingGetStatus.hadGet;
            }
            else if (MeVo.instance.vip >= 5)
            {
                _status = WingGetStatus.canGet;
            }
            else
            {
                if (_notFirstDay)
                {
                    _status = WingGetStatus.canGet;
                }
                else
                {
                    _status = WingGetStatus.canotGet;
                }
            }
        }

        protected override void HandleBeforeCloseView()
        {
        }
        public override void RegisterUpdateHandler()
        {
        }
        public override void CancelUpdateHandler()
        {
        }

        void onBtnGetClick(GameObject go)
        {
            if (_status == WingGetStatus.hadGet)
            {
                return;
            }

            if (_status == WingGetStatus.canGet)
            {
                Singleton<WingControl>.Instance.request1();
            }
            else
            {
                // In the locked case, a confirmation is shown. On OK, gotoPay closes this view and
                // opens the mall on its pay page.
                ConfirmMgr.Instance.ShowOkCancelAlert(LanguageManager.GetWord("WingGetView_300"), "OK_CANCEL", delegate{ 

                    gotoPay();

                });
            }

        }


        void gotoPay()
        {
            CloseView();
            Singleton<MallMainView>.Instance.OpenView(MallMainView.OpenType.Pay);
        }





        void loadRoleMode()
        {
            // Creating the model only when it is null keeps repeated opens from loading a second
            // one. destoryModel sets it back to null.
            if (RoleModel == null)
            {
                RoleModel = new RoleDisplay();
                RoleModel.CreateRole(MeVo.instance.job, MeVo.instance.WeaponId, MeVo.instance.WeaponStar,
                    MeVo.instance.fashionId, MeVo.instance.FashionStar, WingGetId,
                    0, LoadRoleCallBack);
            }
        }


        void LoadRoleCallBack(GameObject go)
        {
            // The model loads through a callback, so the view may already be destroyed. In that
            // case the model is left unattached.
            if (gameObject == null)
            { return; }
            modelSpin.target = RoleModel.GoBase.transform;
            modelSpin.speed = 3;
            SetModel();
        }

        void SetModel()
        {
            if (RoleModel != null && RoleModel.GoBase != null)
            {
                RoleModel.GoBase.transform.parent = modelContainer.transform;
                NGUITools.SetActive(RoleModel.GoBase, true);
                RoleModel.GoBase.transform.localPosition = Vector3.zero;
                // Turns the model 180 degrees about the vertical axis to face the camera. It then
                // moves the model to the Mode layer, starts the idle animation and disables the
                // clothing collider.
                RoleModel.GoBase.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
                NGUITools.SetLayer(RoleModel.GoBase, LayerMask.NameToLayer("Mode"));

                RoleModel.GoCloth.GetComponent<ActionMgr>().SetImmediately("idel");

                RoleModel.GoCloth.GetComponent<BoxCollider>().enabled = false;
            }
        }


        public void ChangeWing(uint wingId, byte star = 0)
        {
            if (RoleModel != null)
            {
                RoleModel.ChangeWing(wingId, star);
            }
        }

        public void destoryModel()
        {
            if (RoleModel != null)
            {
                RoleModel.Dispose();
                RoleModel = null;
            }
        }


        /// <summary>
        /// Disposes the preview before the base close, so the next open creates a fresh model.
        /// </summary>
        public override void CloseView()
        {
            destoryModel();
            base.CloseView();
        }

        public override void Clear()
        {
            destoryModel();
            base.Clear();
        }
    }
}
