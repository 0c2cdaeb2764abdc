namespace com.game.data
{
    /// <summary>
    /// A skill row (table SysSkillBaseVo): its icon, cool-down, the property it works on (key), its
    /// fixed and per-ten-thousand amounts, its action group and its special effect (spcID, spcArg).
    /// </summary>
    public class SysSkillBaseVo
    {
        public int id;
        public int icon;
        public int cd;
        public int key;
        public int beiley;
        public int data_fixed;
        public int data_per;
        public uint skill_group;
        public uint skill_lvl;
        public int spcID;
        public string spcArg;
        /// <summary>The buffs the skill gives: [target kind, buff id, level] groups (DamageCheck.DoSkillBuff).</summary>
        public string buff_list;
        public string name;
        public string desc;
        /// <summary>How near its target the user of the skill goes, in thousandths of a unit (scaled by the user's size).</summary>
        public int mon_spacing;
    }
}
