namespace com.game.data
{
    /// <summary>
    /// The dungeon map's tree (table SysDungeonTree). Row 0 lists the chapters; a chapter lists its
    /// stage groups, one per difficulty (CopyType order); a group lists its stages, whose ids are
    /// their maps. parentId is the row above.
    /// </summary>
    public class SysDungeonTree
    {
        public uint id;
        public int parentId;
        public string name;
        /// <summary>The ids of the rows below, "11,12".</summary>
        public string list;
        /// <summary>A chapter's or group's picture; a stage's monster (SysMonsterVo) shown on its point.</summary>
        public string icon;
        /// <summary>A stage: 1 when the main task must lead to it before it can be entered.</summary>
        public int task;
        /// <summary>
        /// A group: its three star boxes, "|" between them, each the stars it needs and its goods:
        /// "[8,[[1001,2]]]|[16,[[1002,1]]]|[24,[[1003,1]]]".
        /// </summary>
        public string award;
    }
}
