namespace com.u3d.bases.display.vo
{
    /// <summary>
    /// What a display shows: who it is and where it stands on the map (X and Y are the map's x and
    /// z, in world units).
    /// </summary>
    public class DisplayVo
    {
        public uint Id;
        public string Name = "";
        /// <summary>The kind of role: DisplayType.</summary>
        public int Type;
        public float X;
        public float Y;
        /// <summary>Called once the display's model is loaded.</summary>
        public ModelLoadCallBack ModelLoadCallBack;
        /// <summary>The special effect of the weapon worn, and its arguments.</summary>
        public int WeaponSpcID;
        public int[] WeaponSpcArg;
    }
}
