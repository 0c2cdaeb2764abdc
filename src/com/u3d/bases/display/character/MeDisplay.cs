namespace com.u3d.bases.display.character
{
    /// <summary>
    /// The local player's own role.
    /// </summary>
    public class MeDisplay : PlayerDisplay
    {
    }
}
