/*
 * Pairs an experience item type with a bool state so that both travel as one event argument.
 */
namespace com.game.module.Experience
{
    /// <summary>
    /// icon 亮点事件参数
    /// </summary>
    public class ExperienceActBtnUpdateEvent
    {
        public ExperienceView.ExperienceItemType type;
        public bool state;
        public ExperienceActBtnUpdateEvent(ExperienceView.ExperienceItemType type, bool state)
        {
            this.type = type;
            this.state = state;
        }
    }
}
