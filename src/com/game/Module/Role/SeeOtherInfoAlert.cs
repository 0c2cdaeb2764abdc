/*
 * Shows a small popup for another player with their name, level, fight point, VIP value and a head
 * icon chosen by job. It offers buttons to open that player's full info view, start a private chat
 * with them, or close. Callers pass the player to OpenView(PlayerVo), which stores it before the
 * base open. HandleAfterOpenView fills the widgets from that stored player, and
 * HandleBeforeCloseView clears it.
 */
using com.game.module.test;
using Com.Game.Module.Chat;
using Com.Game.Module.Manager;
using com.game.vo;
using UnityEngine;
namespace Com.Game.Module.Role
{
    class SeeOtherInfoAlert : BaseView<SeeOtherInfoAlert>
    {
        public override string url { get { return "UI/Role/OtherInfoAlertView.assetbundle"; } }

        public override ViewLayer layerType { get { return ViewLayer.MiddleLayer; } }
        public override ViewType viewType { get { return ViewType.CityView; } }

        public override bool IsFullUI
        {
            get { return false; }
        }

        public override bool isDestroy
        {
            get
            {
                return true;
            }
        }

        private UILabel txtName;
        private UILabel txtLv;
        private UILabel txtFightPoint;
        private UISprite spHeadIcon;

        private Button btnClose;
        private Button btnSeeInfo;
        private Button btnChat;
        private Button btnVip;
        /// <summary>
        /// Set by OpenView(PlayerVo) and cleared by HandleBeforeCloseView; the fill step and both
        /// action handlers dereference it, so it must be non-null while the popup is shown.
        /// </summary>
        private PlayerVo playerVo;
       
        /// <summary>
        /// Finds each widget by its child path under the window; btnVip gets no click handler, and
        /// only its label text is written.
        /// </summary>
        protected override void Init()
        {
            txtName = NGUITools.FindInChild<UILabel>(gameObject, "window/name");
            txtLv = NGUITools.FindInChild<UILabel>(gameObject, "window/head/lv");
            txtFightPoint = NGUITools.FindInChild<UILabel>(gameObject, "window/zhanli/zhanliTxt");
            spHeadIcon = NGUITools.FindInChild<UISprite>(gameObject, "window/head/icon");
            btnClose = NGUITools.FindInChild<Button>(gameObject, "window/btn_close");
            btnVip = NGUITools.FindInChild<Button>(gameObject, "window/btn_vip");
            btnChat = NGUITools.FindInChild<Button>(gameObject, "window/btn_chat");
            btnSeeInfo = NGUITools.FindInChild<Button>(gameObject, "window/btn_seeInfo");
           
            btnChat.onClick = onPriavateChatClick;
            btnSeeInfo.onClick = onSeeInfoClick;
            btnClose.onClick = onCloseClick;
        }

        /// <summary>
        /// The head sprite name comes from RoleMode for the player's job and is looked up in the
        /// CommonIcon atlas.
        /// </summary>
        protected override void HandleAfterOpenView()
        {
            txtName.text = playerVo.Name;
            txtLv.text = playerVo.Level.ToString();
            txtFightPoint.text = playerVo.fightPoint.ToString();
            btnVip.label.text = playerVo.vip.ToString();
            spHeadIcon.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            spHeadIcon.spriteName = Singleton<RoleMode>.Instance.GetPlayerHeadSpriteName(playerVo.job);
        }
        protected override void HandleBeforeCloseView()
        {
            playerVo = null;
        }
        /// <summary>
        /// Stores the player first, since the base open leads to HandleAfterOpenView, which reads
        /// it.
        /// </summary>
        public void OpenView(PlayerVo playerVo)
        {
            this.playerVo = playerVo;
            base.OpenView();
        }

        private void onSeeInfoClick(GameObject go)
        {
            // Hands the player's Id to the full info view, then closes this popup.
            Singleton<OtherInfoView>.Instance.OpenView(playerVo.Id);
            CloseView();
        }
        private void onPriavateChatClick(GameObject go)
        {
            // The private chat is opened with both the player's Name and Id.
            Singleton<ChatView>.Instance.OpenPrivateChatView(playerVo.Name, playerVo.Id);
            CloseView();
        }
        private void onCloseClick(GameObject go)
        {
            CloseView();
        }

    }
}
