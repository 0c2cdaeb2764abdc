namespace com.u3d.bases.display.controler
{
    /// <summary>
    /// The controller of a player's role.
    /// </summary>
    public class PlayerControler : ActionControler
    {
    }
}
