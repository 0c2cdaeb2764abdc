namespace com.game.data
{
    /// <summary>
    /// A buff row (table SysBuffVo): one level (lvl) of buff id, of kind type (BuffType). is_debuff
    /// marks a harmful one. last_type says how it runs out (1: after last_val milliseconds),
    /// last_interval is its tick in milliseconds, and valueArray its values [property or state id,
    /// 0 fixed or 1 in ten-thousandths, amount], such as "[3,0,500]" (attack +500).
    /// </summary>
    public class SysBuffVo
    {
        public int id;
        public int lvl;
        /// <summary>The kind of buff (BuffType).</summary>
        public int type;
        public bool is_debuff;
        public int last_type;
        public int last_val;
        public int last_interval;
        public string valueArray;
    }
}
