using System;
using System.Collections.Generic;
using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.module.test;
using PCustomDataType;
using UnityEngine;

namespace Com.Game.Module.Role.Equip
{
    /// <summary>
    /// The worn equipment, one slot a position of GoodsConst.equipSortList (child "grid/{pos}"):
    /// a panel that the screens working on equipment share (the forge's enhance and polish tabs),
    /// each handing it its parent. A tap on a worn piece selects it; on the forge's enhance tab the
    /// forge is told. The slots follow the worn pieces as the server changes them.
    /// </summary>
    public class EquipList : BaseView<EquipList>
    {
        public enum OpenMode
        {
            AlchemyViewMode,
            PolishMode
        }

        /// <summary>A worn piece was tapped while the list is on the forge's enhance tab.</summary>
        public static event Action<ItemContainer> AlchemyEquipSelected;

        /// <summary>The list shows the worn pieces (its object is handed on).</summary>
        public static event Action<GameObject> EquipListLoadFinished;

        private readonly List<ItemContainer> slots = new List<ItemContainer>();
        private OpenMode openMode;

        public override string url
        {
            get { return "UI/Role/EquipList.assetbundle"; }
        }

        /// <summary>The object the list was last handed to show under.</summary>
        public Transform parent { get; private set; }

        public ItemContainer currentSelectedItem { get; private set; }

        public void setParent(Transform parent, OpenMode mode)
        {
            this.parent = parent;
            openMode = mode;
        }

        protected override void Init()
        {
            slots.Clear();
            foreach (int pos in GoodsConst.equipSortList)
            {
                ItemContainer slot = FindChild("grid/" + pos).AddMissingComponent<ItemContainer>().initContainer();
                slot.setTipsActive(false);
                slot.onClick = onSlotClick;
                slots.Add(slot);
            }
        }

        protected override void HandleAfterOpenView()
        {
            transform.parent = parent;
            refresh();
            if (EquipListLoadFinished != null)
            {
                EquipListLoadFinished(gameObject);
            }
        }

        protected override void HandleBeforeCloseView()
        {
            currentSelectedItem = null;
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
            if (code == Singleton<RoleMode>.Instance.UPDATE_EQUIP)
            {
                refresh();
            }
        }

        private void refresh()
        {
            for (int i = 0; i < slots.Count; i++)
            {
                PGoods equip = Singleton<RoleMode>.Instance.getEquipByPos((uint)GoodsConst.equipSortList[i]);
                slots[i].setGoods(equip == null ? 0 : equip.goodsId, equip == null ? 0 : equip.id);
                slots[i].updateGoodsSprite();
            }
            SetSelectItem(currentSelectedItem);
        }

        private void onSlotClick(GameObject go)
        {
            ItemContainer slot = go.GetComponent<ItemContainer>();
            if (slot.isEmpty())
            {
                return;
            }
            SetSelectItem(slot);
            if (openMode == OpenMode.AlchemyViewMode && AlchemyEquipSelected != null)
            {
                AlchemyEquipSelected(slot);
            }
        }

        /// <summary>Marks item as the chosen piece (its child "select" shows).</summary>
        public void SetSelectItem(ItemContainer item)
        {
            currentSelectedItem = item;
            foreach (ItemContainer slot in slots)
            {
                NGUITools.SetActive(slot.FindChild("select"), slot == item);
            }
        }

        /// <summary>The slot of the first worn piece in the list's order, or null when nothing is worn.</summary>
        public ItemContainer GetFirstEquip()
        {
            return slots.Find(delegate(ItemContainer slot) { return !slot.isEmpty(); });
        }

        /// <summary>The fight power of the worn common equipment and of the runes in it.</summary>
        public double getEquipmentsTotalPower()
        {
            double power = 0;
            foreach (PGoods equip in Singleton<RoleMode>.Instance.getCommonEquipList())
            {
                power += GoodsConst.getEquipPower(BaseDataMgr.instance.getEquipVo(equip.goodsId), equip.equip[0]);
                power += GoodsConst.getEquipRuneFightpoint(equip.equip[0].gemList);
            }
            return power;
        }
    }
}
