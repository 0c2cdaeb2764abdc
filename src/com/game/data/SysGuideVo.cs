namespace com.game.data
{
    /// <summary>
    /// A guide's config row (table SysGuideVo): it starts when the main task of condition's first
    /// number reaches step trigger_type (TaskUtil.GetTaskTriggerType).
    /// </summary>
    public class SysGuideVo
    {
        public uint id;
        public string condition;
        public int trigger_type;
    }
}
