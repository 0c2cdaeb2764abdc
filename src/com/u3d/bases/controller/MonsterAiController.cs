namespace com.u3d.bases.controller
{
    /// <summary>
    /// A monster's own AI; the five-element trial takes it off the monster its screen shows.
    /// </summary>
    public class MonsterAiController : AiControllerBase
    {
    }
}
