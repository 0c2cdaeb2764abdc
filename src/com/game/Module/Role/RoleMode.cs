namespace Com.Game.Module.Role
{
    using com.game.data;
    using com.game.manager;
    using com.game.module.test;
    using PCustomDataType;
    using System.Collections.Generic;

    /// <summary>
    /// The player's role data: the equipment worn, as the server sends it.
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
    }
}
