namespace com.game.data
{
    /// <summary>
    /// An NPC's config row (table SysNpcVo).
    /// </summary>
    public class SysNpcVo
    {
        public uint id;
        public string name;
        /// <summary>The angle the NPC faces, in degrees about the vertical.</summary>
        public int towards;
    }
}
