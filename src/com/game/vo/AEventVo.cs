namespace com.game.vo
{
    /// <summary>
    /// An event of a clip: at time (percent of the clip), either a state check (aEventChange) or
    /// the function of ActionDataVo.functionList at functionIndex, with its parameters.
    /// </summary>
    public class AEventVo
    {
        public float time;
        public int functionIndex;
        public int intParameter;
        public string stringParameter;
        public AEventStateCheckVo aEventChange;
    }
}
