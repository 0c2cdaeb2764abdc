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

        /// <summary>DataUpdate code: another player's info came in (otherInfo; null when the server refused).</summary>
        public const int UPDATE_OTHER_INFO = 20;

        /// <summary>The player last asked for (3.20), as others see him.</summary>
        public PRank otherInfo;

        public void SetOtherInfo(PRank info)
        {
            otherInfo = info;
            DataUpdate(UPDATE_OTHER_INFO);
        }
    }
}
