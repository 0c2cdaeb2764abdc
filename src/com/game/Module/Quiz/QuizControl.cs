using com.game.module.test;

namespace com.game.module.Quiz
{
    /// <summary>
    /// The network side of the quiz activity, created at the start by AppFacde. No reply or request of it is
    /// used in this build yet.
    /// </summary>
    public class QuizControl : BaseControl<QuizControl>
    {
    }
}
