namespace com.game.module.Guide
{
    /// <summary>
    /// The guides of the beginners' guide. guide27_fabaofirst points at a pet to put in the
    /// line-up (TrumpChoiceView.btnGuideFabao).
    /// </summary>
    public enum GuideType
    {
        None = 0,
        guide27_fabaofirst = 27
    }
}
