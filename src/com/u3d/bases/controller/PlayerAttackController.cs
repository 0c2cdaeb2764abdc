namespace com.u3d.bases.controller
{
    /// <summary>
    /// Plays the player's queued attacks.
    /// </summary>
    public class PlayerAttackController : AttackControllerBase
    {
    }
}
