namespace com.u3d.bases.controller
{
    /// <summary>
    /// Plays a player's death.
    /// </summary>
    public class PlayerDeathController : DeathControllerBase
    {
    }
}
