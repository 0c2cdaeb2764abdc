using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.module.test;
using com.game.Public.UICommon;
using com.game.vo;
using Com.Game.Module.Trump;
using PCustomDataType;
using UnityEngine;

namespace Com.Game.Module.Manager
{
    /// <summary>
    /// Draws an item slot (a GameObject with the children "icon" and "pzk", its quality frame) for a
    /// goods, equipment or trump id of the config tables; EMPTY_ICON leaves the slot empty.
    /// </summary>
    public class ItemManager : Singleton<ItemManager>
    {
        public readonly uint EMPTY_ICON = 0;

        public void InitItem(Component slot, long id, ItemType type)
        {
            InitItem(slot.gameObject, id, type);
        }

        public void InitItem(GameObject slot, long id, ItemType type)
        {
            int icon = 0;
            int color = 0;
            if (type == ItemType.Trump)
            {
                SysTrumpVo trump = BaseDataMgr.instance.GetSysTrump((uint)id);
                icon = trump == null ? 0 : trump.icon;
            }
            else if (type == ItemType.Equip)
            {
                SysEquipVo equip = BaseDataMgr.instance.getEquipVo((uint)id);
                icon = equip == null ? 0 : equip.icon;
                color = equip == null ? 0 : equip.color;
            }
            else
            {
                SysItemVo goods = BaseDataMgr.instance.getGoodsVo((uint)id);
                icon = goods == null ? 0 : goods.icon;
                color = goods == null ? 0 : goods.color;
            }
            UISprite iconSprite = NGUITools.FindInChild<UISprite>(slot, "icon");
            iconSprite.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            iconSprite.spriteName = icon == 0 ? null : icon.ToString();
            UISprite frame = NGUITools.FindInChild<UISprite>(slot, "pzk");
            frame.atlas = Singleton<AtlasManager>.Instance.GetAtlas("common");
            frame.spriteName = UIUtils.getItemFrameNameByColor(color);
        }

        /// <summary>
        /// Draws the slot for the player's pet (or a pet of the rent list) with that unique id: its
        /// icon and the frame of its quality; an empty slot for an unknown id.
        /// </summary>
        public void InitItemByUId(GameObject slot, uint uid, ItemType type)
        {
            PTrump pTrump = null;
            TrumpVo vo = Singleton<TrumpMode>.Instance.GetTrumpById(uid);
            if (vo != null)
            {
                pTrump = vo.pTrump;
            }
            else
            {
                pTrump = Singleton<TrumpChoiceMode>.Instance.getRentPTrumpById(uid);
            }
            InitItem(slot, pTrump == null ? EMPTY_ICON : pTrump.trumpId, type);
            if (pTrump != null)
            {
                NGUITools.FindInChild<UISprite>(slot, "pzk").spriteName = TrumpLogic.GetTrumpColorBorder(pTrump.quality);
            }
        }
    }
}
