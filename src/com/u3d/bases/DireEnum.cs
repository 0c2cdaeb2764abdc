namespace com.u3d.bases
{
    /// <summary>
    /// The sides a role can face (BaseDisplay.ChangeDire): left (toward smaller x) or right.
    /// </summary>
    public class DireEnum
    {
        public const int Left = 1;
        public const int Right = 2;
    }
}
