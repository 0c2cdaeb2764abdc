namespace com.u3d.bases.display
{
    /// <summary>
    /// A direction a role faces, as BaseDisplay.ChangeDire takes it: SE, toward the viewer and to
    /// the right, faces the right side (2).
    /// </summary>
    public enum Direction
    {
        SE = 2
    }
}
