namespace com.u3d.bases.controller
{
    /// <summary>
    /// A monster's own AI on the map (the five-element trial takes it off the monster its screen shows).
    /// </summary>
    public class MonsterAiController : AiControllerBase
    {
    }
}
