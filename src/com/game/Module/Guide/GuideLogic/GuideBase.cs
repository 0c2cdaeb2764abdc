using System;
using com.game.module.test;

namespace com.game.module.Guide.GuideLogic
{
    /// <summary>
    /// One guide: it points the player at the button that target gives (GuideView) until the
    /// screen it guides closes the guide.
    /// </summary>
    public class GuideBase
    {
        private readonly Func<Button> target;

        public GuideBase(Func<Button> target)
        {
            this.target = target;
        }

        public void BeginGuide()
        {
            Singleton<GuideView>.Instance.Show(target);
        }
    }
}
