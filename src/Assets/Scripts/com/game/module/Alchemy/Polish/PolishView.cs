using com.game.data;
using com.game.manager;
using com.game.module.test;
using Com.Game.Module.Role.Equip;

namespace Assets.Scripts.com.game.module.Alchemy.Polish
{
    /// <summary>
    /// The forge's polish tab (child "Polish" of the forge, panelID 54), which shows the shared
    /// equipment list under it and the name of the piece chosen there.
    /// </summary>
    public class PolishView : BaseView<PolishView>
    {
        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        public override int panelID
        {
            get { return 54; }
        }

        /// <summary>Chooses the first worn piece of the equipment list and shows its name.</summary>
        public void setFirstSelectEquipment()
        {
            ItemContainer first = Singleton<EquipList>.Instance.GetFirstEquip();
            if (first != null)
            {
                Singleton<EquipList>.Instance.SetSelectItem(first);
                FindInChild<UILabel>("info/name").text = BaseDataMgr.instance.getEquipVo(first.GoodsId).name;
            }
        }
    }
}
