namespace Com.Game.Module.Role
{
    using Assets.Scripts.com.game.module.Alchemy;
    using Assets.Scripts.com.game.module.Alchemy.Polish;
    using com.game.consts;
    using com.game.data;
    using com.game.manager;
    using com.game.module.test;
    using PCustomDataType;
    using System.Collections.Generic;

    /// <summary>
    /// The player's role data: the equipment worn, as the server sends it (3.3), and the news of a
    /// change of his money.
    /// </summary>
    public class RoleMode : BaseMode<RoleMode>
    {
        public List<PGoods> equipList = new List<PGoods>();

        /// <summary>The piece worn in slot pos (GoodsConst.POS_*), or null when the slot is empty.</summary>
        public PGoods getEquipByPos(uint pos)
        {
            foreach (PGoods goods in equipList)
            {
                SysEquipVo equipVo = BaseDataMgr.instance.getEquipVo(goods.goodsId);
                if (equipVo != null && equipVo.pos == pos)
                {
                    return goods;
                }
            }
            return null;
        }

        /// <summary>The head picture of a job in the CommonIcon atlas: job 1 is "11".</summary>
        public string GetPlayerHeadSpriteName(byte job)
        {
            return job + "1";
        }

        /// <summary>DataUpdate code: another player's info came in (otherInfo; null when the server refused).</summary>
        public const int UPDATE_OTHER_INFO = 20;

        /// <summary>The player last asked for (3.20), as others see him.</summary>
        public PRank otherInfo;

        public void SetOtherInfo(PRank info)
        {
            otherInfo = info;
            DataUpdate(UPDATE_OTHER_INFO);
        }

        /// <summary>The DataUpdate code of a change of the player's gold or diamonds.</summary>
        public readonly int UPDATE_FORTUNE = 2;

        /// <summary>The DataUpdate code of a change of the worn equipment.</summary>
        public readonly int UPDATE_EQUIP = 3;

        /// <summary>The worn piece with instance id id, or null.</summary>
        public PGoods getEquipById(uint id)
        {
            return GoodsConst.GetEquipPGoodsInfoById(id);
        }

        /// <summary>The worn pieces of common equipment (weapon, ring, helmet, necklace, armour, waist), in a new list.</summary>
        public List<PGoods> getCommonEquipList()
        {
            return equipList.FindAll(delegate(PGoods goods)
            {
                SysEquipVo equipVo = BaseDataMgr.instance.getEquipVo(goods.goodsId);
                return equipVo != null && equipVo.type == (int)GoodsConst.EquipType.Common;
            });
        }

        /// <summary>
        /// Takes the server's copy of each worn piece that is new or changed (a count of 0 takes it
        /// off); the runes and the forge's red dots are then worked out anew.
        /// </summary>
        public void updateEquip(List<PGoods> changed)
        {
            foreach (PGoods goods in changed)
            {
                equipList.RemoveAll(delegate(PGoods worn) { return worn.id == goods.id; });
                if (goods.count > 0)
                {
                    equipList.Add(goods);
                }
            }
            Singleton<RuneMode>.Instance.NeedReCheckTips = true;
            Singleton<AlchemyMode>.Instance.NeedReCheckTips = true;
            DataUpdate(UPDATE_EQUIP);
        }

        /// <summary>The DataUpdate code of a rise of the player's level.</summary>
        public readonly int PLAYER_UPGRADE_INFO = 4;

        /// <summary>The DataUpdate code of a change of the player's stamina.</summary>
        public readonly int UPDATE_VIGOUR = 1;
    }
}
