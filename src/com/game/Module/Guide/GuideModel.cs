using com.game.module.test;

namespace com.game.module.Guide
{
    /// <summary>
    /// The state of the beginners' guide: IsShowGuide while a guide points at a button (GuideView).
    /// </summary>
    public class GuideModel : BaseMode<GuideModel>
    {
        public bool IsShowGuide;
    }
}
