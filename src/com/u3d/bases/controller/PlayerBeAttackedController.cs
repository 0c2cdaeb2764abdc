namespace com.u3d.bases.controller
{
    /// <summary>
    /// Reacts to hits on a player.
    /// </summary>
    public class PlayerBeAttackedController : BeAttackedControllerBase
    {
    }
}
