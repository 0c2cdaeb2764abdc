namespace com.u3d.bases.controller
{
    /// <summary>
    /// The automatic fighting of a player's role.
    /// </summary>
    public class JianShiAiController : AiControllerBase
    {
    }
}
