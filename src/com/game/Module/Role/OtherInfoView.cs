/*
 * Shows another player's profile on the middle layer. OpenView(id) stores the id, opens the view
 * and sends the request. RoleControl's reply handler stores the answer in RoleMode, which raises
 * UPDATE_OTHER_INFO. DataUpdated then fills the labels, the head sprite and the equipment slots
 * from RoleMode.otherInfo. A null otherInfo, which marks a refused request, closes the view
 * instead.
 */
using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.module.test;
using Com.Game.Module.Manager;
using PCustomDataType;
using UnityEngine;

namespace Com.Game.Module.Role
{
    /// <summary>
    /// Another player's details: OpenView(id) asks the server for him (3.20) and shows what the
    /// reply holds: level and name, fight value, VIP level, guild and the equipment he wears, each
    /// piece in the slot of its position (equip/1 .. equip/9). A refusal closes it.
    /// </summary>
    public class OtherInfoView : BaseView<OtherInfoView>
    {
        private UILabel labName;
        private UILabel labFightPoint;
        private UILabel labVip;
        private UILabel labGuild;
        private UISprite spHead;
        /// <summary>
        /// The array has ten entries so that the index equals the equipment position 1 to 9. Init
        /// leaves index 0 null.
        /// </summary>
        private readonly ItemContainer[] equips = new ItemContainer[10];

        /// <summary>The id of the player shown.</summary>
        public uint roleId;

        public override string url
        {
            get { return "UI/Role/OtherInfoView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.MiddleLayer; }
        }

        public void OpenView(uint id)
        {
            roleId = id;
            // The view opens before the request is sent, so its reset in HandleAfterOpenView runs
            // first and cannot wipe a reply that comes in afterwards.
            base.OpenView();
            Singleton<RoleControl>.Instance.RequestOtherInfo(id);
        }

        protected override void Init()
        {
            labName = FindInChild<UILabel>("name");
            labFightPoint = FindInChild<UILabel>("fightPoint");
            labVip = FindInChild<UILabel>("vip");
            labGuild = FindInChild<UILabel>("guild");
            spHead = FindInChild<UISprite>("head");
            for (int pos = 1; pos < equips.Length; pos++)
            {
                equips[pos] = NGUITools.AddMissingComponent<ItemContainer>(FindChild("equip/" + pos)).initContainer();
            }
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            // Clears the previous player's values while the reply is pending. The head sprite
            // keeps its last picture until new data comes in.
            labName.text = labFightPoint.text = labVip.text = labGuild.text = string.Empty;
            for (int pos = 1; pos < equips.Length; pos++)
            {
                equips[pos].Clear();
            }
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<RoleMode>.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<RoleMode>.Instance.dataUpdated -= DataUpdated;
        }

        public override void DataUpdated(object sender, int code)
        {
            // RoleMode also raises other codes, such as equipment and fortune changes. Only the
            // other-player reply is handled here.
            if (code != RoleMode.UPDATE_OTHER_INFO)
            {
                return;
            }
            PRank info = Singleton<RoleMode>.Instance.otherInfo;
            if (info == null)
            {
                CloseView();
                return;
            }
            // Only the first role entry is read. Its job picks the head sprite; for example, job 2
            // gives sprite "21" in the CommonIcon atlas.
            PRankRole role = info.role[0];
            labName.text = "Lv." + role.lvl + " " + role.name;
            labFightPoint.text = role.fightpoint.ToString();
            labVip.text = "VIP" + role.vip;
            labGuild.text = info.guildName;
            spHead.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            spHead.spriteName = Singleton<RoleMode>.Instance.GetPlayerHeadSpriteName(role.job);
            // Each piece goes into the slot numbered by its configured position. For example, a
            // piece whose SysEquipVo.pos is 3 fills equips[3], the child "equip/3". Slots with no
            // piece stay as the open step cleared them.
            foreach (PGoods goods in info.goodsList)
            {
                SysEquipVo equipVo = BaseDataMgr.instance.getEquipVo(goods.goodsId);
                ItemContainer slot = equips[equipVo.pos];
                slot.setGoods(goods.goodsId, goods.id);
                Singleton<ItemManager>.Instance.InitItem(slot, goods.goodsId, ItemType.Equip);
            }
        }
    }
}
