using com.game.module.test;

namespace com.game.module.Quiz
{
    /// <summary>
    /// The quiz activity's state: IsReady while players may enter before it starts, IsStart while it
    /// runs. Its scene can be entered only then.
    /// </summary>
    public class QuizMode : BaseMode<QuizMode>
    {
        public bool IsReady;
        public bool IsStart;
    }
}
