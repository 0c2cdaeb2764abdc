namespace com.game.data
{
    /// <summary>
    /// A skill's action row (table SysSkillActionVo), keyed by the skill's skill_group: what it
    /// plays. tar_eff lists, comma separated, the effects shown on the skill's targets.
    /// </summary>
    public class SysSkillActionVo
    {
        public uint id;
        public string tar_eff;
    }
}
