using com.game.consts;
using com.game.data;
using com.game.manager;
using com.game.utils;
using Com.Game.Module.Manager;
using Com.Game.Module.Tips;
using PCustomDataType;

namespace Assets.Scripts.com.game.module.Tips
{
    /// <summary>
    /// The tips of a piece of equipment: its icon, its name in the colour of its quality with its
    /// enhance level, and its fight power (that of the owned piece, or the text setPowerText gave).
    /// </summary>
    public class EquipmentTipsView : TipsView<EquipmentTipsView>
    {
        /// <summary>Whether the tips offer the forge; this plain view has no buttons.</summary>
        public bool achemyShow = true;

        private uint goodsId;
        private PEquip equip;
        private string power = string.Empty;

        public override string url
        {
            get { return "UI/Tips/EquipmentTipsView.assetbundle"; }
        }

        public void setPowerText(string power)
        {
            this.power = power;
        }

        /// <summary>The tips of equipment goodsId as the table has it.</summary>
        public void openViewByGoodsId(uint goodsId, PopupRule rule, float x = 0f, float y = 0f)
        {
            this.goodsId = goodsId;
            equip = null;
            OpenAt(rule, x, y);
        }

        /// <summary>The tips of an owned piece.</summary>
        public void openViewByGoodsId(PGoods goods, PopupRule rule, float x, float y)
        {
            goodsId = goods.goodsId;
            equip = goods.equip[0];
            power = ((int)GoodsConst.getEquipPower(BaseDataMgr.instance.getEquipVo(goodsId), equip)).ToString();
            OpenAt(rule, x, y);
        }

        protected override void HandleAfterOpenView()
        {
            SysEquipVo vo = BaseDataMgr.instance.getEquipVo(goodsId);
            ItemManager.Instance.InitItem(FindChild("item"), goodsId, ItemType.Equip);
            string name = ColorUtils.GetEquipColor(vo.color, vo.name);
            if (equip != null && equip.stren > 0)
            {
                name += ColorUtils.GetColorText("[FED600]", " +" + equip.stren);
            }
            FindInChild<UILabel>("name").text = name;
            FindInChild<UILabel>("power").text = power;
        }
    }
}
