namespace com.u3d.bases.controller
{
    /// <summary>
    /// Moves the player's role by force.
    /// </summary>
    public class PlayerMoveController : MoveControllerBase
    {
    }
}
