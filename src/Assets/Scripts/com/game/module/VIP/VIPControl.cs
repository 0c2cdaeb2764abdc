using com.game.module.test;

namespace Assets.Scripts.com.game.module.VIP
{
    /// <summary>
    /// The network side of the VIP levels, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class VIPControl : BaseControl<VIPControl>
    {
    }
}
