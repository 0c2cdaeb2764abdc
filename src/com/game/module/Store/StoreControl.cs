using com.game.module.test;

namespace com.game.module.Store
{
    /// <summary>
    /// The network side of the currency shops, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class StoreControl : BaseControl<StoreControl>
    {
    }
}
