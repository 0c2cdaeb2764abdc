namespace com.game.module.Guide
{
    /// <summary>
    /// The guides of the beginners' guide, by number (GuideManager.CurrentGuideType).
    /// guide27_fabaofirst points at a pet to put in the line-up (TrumpChoiceView.btnGuideFabao).
    /// </summary>
    public class GuideType
    {
        public const int None = 0;
        public const int guide27_fabaofirst = 27;
        /// <summary>The team dungeons' guide: their stage group's first star box (CopyPointView.btn_box1).</summary>
        public const int TEAMCOPY = 91;
        /// <summary>The main task needs a higher level: the trials button, where levels are won (the first time only).</summary>
        public const int TASK_LEVEL = 997;
    }
}
