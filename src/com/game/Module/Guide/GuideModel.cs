using com.game.module.test;

namespace com.game.module.Guide
{
    /// <summary>
    /// The state of the beginners' guide: IsShowGuide while a guide points at a button (GuideView).
    /// A guide's end tells the views by AUTO_GUIDE_TASK (the main task's hint may show again).
    /// </summary>
    public class GuideModel : BaseMode<GuideModel>
    {
        public const int AUTO_GUIDE_TASK = 1;

        public bool IsShowGuide;
    }
}
