using com.game.module.test;

namespace Com.Game.Module.Equip
{
    /// <summary>
    /// The network side of the equipment, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class Equip1Control : BaseControl<Equip1Control>
    {
    }
}
