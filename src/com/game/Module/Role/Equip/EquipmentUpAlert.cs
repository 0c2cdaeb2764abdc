using com.game.module.test;

namespace Com.Game.Module.Role.Equip
{
    /// <summary>
    /// The forge's popup for an equipment upgrade, a child panel of the forge screen: the forge
    /// hands it its object, closes it with itself and clears it when the forge is destroyed.
    /// </summary>
    public class EquipmentUpAlert : BaseView<EquipmentUpAlert>
    {
    }
}
