namespace Com.Game.Module.Copy
{
    /// <summary>
    /// A dungeon difficulty: its index in a chapter's list of stage groups.
    /// </summary>
    public enum CopyType : byte
    {
        Common = 0,
        Elite = 1,
        Hard = 2,
        /// <summary>The normal stages (the main UI's dungeon button).</summary>
        NORMAL_COPY = Common
    }
}
