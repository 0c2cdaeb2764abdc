namespace com.u3d.bases.consts
{
    /// <summary>
    /// The kinds of fighter, as a role's Type (DisplayType) gives them.
    /// </summary>
    public class GameActorType
    {
        public const int PLAYER = 100;
        public const int ENEMY = 400;
        public const int TRUMP = 500;
    }
}
