namespace com.u3d.bases.display
{
    /// <summary>
    /// The kinds of role a DisplayVo.Type names.
    /// </summary>
    public class DisplayType
    {
        public const int ROLE = 100;
        public const int PLAYER = ROLE;
        public const int NPC = 200;
        public const int MONSTER = 400;
        public const int PET = 500;
        public const int TRAP = 600;
        /// <summary>A map's exit point.</summary>
        public const int MAP_POINT = 700;
    }
}
