namespace Com.Game.Module.Trump
{
    /// <summary>
    /// One special (talent) effect of a pet, kept in TrumpVo.trumpSpecialEffects by effect type
    /// (12..34). What intArg1..3 and strArg mean depends on the type; rate is a chance in
    /// ten-thousandths; startEffect is an effect shown on the pet from the start, skillId a skill
    /// whose effect circles it, effects the ids of the effects it plays. effectTime and value are
    /// the running state: the time of its next (or last) effect and a counter, charge or amount.
    /// </summary>
    public class TrumpSpecialEffectVo
    {
        public int intArg1;
        public int intArg2;
        public int intArg3;
        public string strArg;
        public int rate;
        public int startEffect;
        public int skillId;
        public int[] effects;
        public float effectTime;
        public int value;
    }
}
