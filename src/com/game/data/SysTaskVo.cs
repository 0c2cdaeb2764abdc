namespace com.game.data
{
    /// <summary>
    /// A task's config row (table SysTaskVo): its name, the level it needs ("[10]") and its traces
    /// (TaskUtil): where it is taken, its goal, where it is handed in.
    /// </summary>
    public class SysTaskVo
    {
        public uint id;
        public string name;
        public string level;
        public string trace_accept;
        public string trace_uncom;
        public string trace_com;
    }
}
